// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.HotelService
{
    /// <summary>
    /// Every contract below shares this namespace, and WCF derives each operation's default action
    /// from the namespace, the contract Name and the method name. Changing any of the three
    /// produces requests the server no longer dispatches, even though the client still compiles.
    /// </summary>
    [ServiceContract(Name = "IBankAccountService", Namespace = "http://tempuri.org/")]
    public interface IBankAccountService
    {
        /// <summary>
        /// The argument has the same type as the returned items. It is serialized whole into the
        /// request, and the returned list holds new objects deserialized on the client, so editing
        /// them changes nothing on the server unless they are sent back through an update
        /// operation.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THBankAccount> SearchHBankAccount(Model.HotelService.THBankAccount hBankAccount);

        /// <summary>
        /// The reply body is read into the declared return type. This operation answers with bool
        /// while its sibling below answers with string for the same two arguments, so each
        /// declaration has to keep the type the server actually sends.
        /// </summary>
        [OperationContract]
        bool UpdateHBankAccount(Model.HotelService.THBankAccount hBankAccount, Model.ViewModel.TWUnitAccount wUnitAccount);

        /// <summary>
        /// Arguments are written into the request as elements named after the parameters,
        /// hBankAccount and wUnitAccount. Renaming a parameter changes the message the server
        /// receives, even when every C# caller still compiles.
        /// </summary>
        [OperationContract]
        string UpdateorAddHBankAccount(Model.HotelService.THBankAccount hBankAccount, Model.ViewModel.TWUnitAccount wUnitAccount);

    }

    /// <summary>
    /// The server matches the Name value, not the CLR interface name. Here the two are equal, so
    /// renaming the interface alone leaves the wire format intact, but editing Name does not.
    /// </summary>
    [ServiceContract(Name = "IDeptService", Namespace = "http://tempuri.org/")]
    public interface IDeptService
    {
        /// <summary>
        /// Each result row is a dictionary with object-typed keys and values. The serializer can
        /// only write and read entries whose runtime types it knows on both ends, and nothing in
        /// this contract fixes which keys a row holds, so callers look entries up at run time.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryHDept(Model.HotelService.THDept hDept);

        /// <summary>
        /// This operation takes the same argument type as QueryHDept above but returns typed THDept
        /// objects rather than dictionaries. The two are separate operations with separate actions.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THDept> SearchHDept(Model.HotelService.THDept hDept);

        /// <summary>
        /// The parameter is named obj here, not hDept as in the searches above. Parameter names are
        /// part of the wire format, so they stay as they are even where they are inconsistent.
        /// </summary>
        [OperationContract]
        string UpdateorAddHDept(Model.HotelService.THDept obj);

    }

    [ServiceContract(Name = "IEmplService", Namespace = "http://tempuri.org/")]
    public interface IEmplService
    {
        /// <summary>
        /// No operation in this file sets IsOneWay, so every call is request-reply. The caller
        /// blocks until the reply or a fault arrives, including calls whose result is only a bool
        /// or a string.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THEmpl> SearchHEmpl(Model.HotelService.THEmpl hEmpl);

        /// <summary>
        /// The whole THEmpl is sent. Nothing in this contract tells update and add apart; that
        /// choice is made on the server from the object's contents.
        /// </summary>
        [OperationContract]
        string UpdateorAddHEmpl(Model.HotelService.THEmpl obj);

    }

    [ServiceContract(Name = "IHAccountBookService", Namespace = "http://tempuri.org/")]
    public interface IHAccountBookService
    {
        /// <summary>
        /// pageUtil is passed by value, so any change the server makes to it is not copied back to
        /// the caller. Paging information needed after the call can only come from the returned
        /// ServerPage.
        /// </summary>
        [OperationContract]
        ServerPage<Model.HotelService.THAccountBook> SearchHAccountBook(Model.HotelService.THAccountBook hMessage, Model.RoomModels.PageUtil pageUtil);

    }

    /// <summary>
    /// Unlike the other contracts, this Name has no Service suffix. It still has to match the
    /// server's contract name exactly, because every action of the contract is built from it.
    /// </summary>
    [ServiceContract(Name = "IHAccounts", Namespace = "http://tempuri.org/")]
    public interface IHAccounts
    {
        /// <summary>
        /// Both lists travel in full in one request. A null list and an empty list reach the server
        /// as different values, so callers choose deliberately which one to pass for a side that
        /// has no entries.
        /// </summary>
        [OperationContract]
        string AccountsClear(List<Model.HotelService.THUnitAccount> pendingAccountsList, List<Model.HotelService.THUnitAccount> settlementAccountsList);

        [OperationContract]
        List<Model.HotelService.THAccounts> QueryConRoomTHAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// The unpaged query returns every matching row in one reply. The reply must therefore fit
        /// the binding's received-message limit, whereas the paged variant below splits the result
        /// across calls.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryHAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// Takes the same filter as QueryHAccounts plus a PageUtil passed by value, and returns the
        /// rows wrapped in ServerPage. The caller's PageUtil is left unchanged after the call.
        /// </summary>
        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryHAccountsPage(Model.HotelService.THAccounts hAccounts, Model.RoomModels.PageUtil pageUtil);

        /// <summary>
        /// The message carries objects from two model namespaces, HotelService and MemberService.
        /// Both types must serialize to the element names and shapes the server expects for this
        /// operation.
        /// </summary>
        [OperationContract]
        string SaveCollectionHAccounts(Model.HotelService.THAccounts hAccounts, Model.MemberService.TUMember uMember);

        [OperationContract]
        string SaveDjAccounts(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        string SaveFreeHAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// Three objects go in one request under the names hAccounts, hUnitAccount1 and
        /// hAccounts_paid1. The server reads them by those names, so the suffixes stay as declared.
        /// </summary>
        [OperationContract]
        string SaveGuaHAccounts(Model.HotelService.THAccounts hAccounts, Model.HotelService.THUnitAccount hUnitAccount1, Model.HotelService.THAccounts hAccounts_paid1);

        /// <summary>
        /// SaveHAccounts answers with bool, while the neighbouring Save operations answer with
        /// string. Callers read each result according to its own declared type.
        /// </summary>
        [OperationContract]
        bool SaveHAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// Unlike the other Save operations, this one takes a list, so several THAccounts go to the
        /// server in a single request-reply exchange.
        /// </summary>
        [OperationContract]
        string SaveMinibarHAccounts(List<Model.HotelService.THAccounts> hAccounts);

        [OperationContract]
        string SaveOtherHAccounts(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        string SaveRefundHAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// flag and info are plain strings sent exactly as given. The client does no check on them,
        /// so any value reaches the server and is judged there.
        /// </summary>
        [OperationContract]
        string SaveRichHAccounts(Model.HotelService.THAccounts hAccounts, string flag, string info);

        [OperationContract]
        string SaveYjAccounts(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Model.HotelService.THAccounts> SearchHAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// Results come back in a ServerBalance wrapper around dictionary rows rather than in a
        /// bare list. Callers unwrap it before reading the rows.
        /// </summary>
        [OperationContract]
        ServerBalance<Dictionary<object, object>> SearchHAccountsAndBalance(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Dictionary<object, object>> SearchHAccountsByNo(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        ServerPage<Dictionary<object, object>> SearchHAccountsPageForCustomerAcc(Model.HotelService.THAccounts hAccounts, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        List<Dictionary<object, object>> SelectHAccountsYuee(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Dictionary<object, object>> SelectInvoicedDetailAccounts(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Dictionary<object, object>> SelectInvoicedSummaryAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// This is the only operation in the contract that returns RedHaccounts, and its parameter
        /// is named acc rather than hAccounts.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.RedHaccounts> SelectRedHaccounts(Model.HotelService.THAccounts acc);

        /// <summary>
        /// amount is a nullable decimal. Null is written as an explicit nil element, not as zero,
        /// so the server receives a null amount and a 0m amount as two different requests.
        /// </summary>
        [OperationContract]
        string UnitAliF2FCollection(Model.HotelService.THUnitAccount hUnitAccounts, string authCode, decimal? amount);

        /// <summary>
        /// This has the same shape as UnitAliF2FCollection: an account object, an authCode string
        /// sent as given, and a nullable decimal amount. Only the operation name and the first
        /// parameter's name, hAccounts, differ, and both are part of the wire format.
        /// </summary>
        [OperationContract]
        string UnitWeChatMicroPayCollection(Model.HotelService.THUnitAccount hAccounts, string authCode, decimal? amount);

    }

    [ServiceContract(Name = "IHBusinessRemarkService", Namespace = "http://tempuri.org/")]
    public interface IHBusinessRemarkService
    {
        [OperationContract]
        List<Model.HotelService.THBusinessRemark> SearchHBusinessRemark(Model.HotelService.THBusinessRemark hBusinessRemark);

    }

    [ServiceContract(Name = "IHBusinessService", Namespace = "http://tempuri.org/")]
    public interface IHBusinessService
    {
        /// <summary>
        /// Returns typed THBusiness objects, while QuerySumBusinessReport returns dictionary rows
        /// for the same argument type. The two operations are not interchangeable on the wire.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THBusiness> QuerySumBusinessForYear(Model.HotelService.THBusiness hBusiness);

        [OperationContract]
        List<Dictionary<object, object>> QuerySumBusinessReport(Model.HotelService.THBusiness hBusiness);

        [OperationContract]
        List<Model.HotelService.THBusiness> SearchHBusiness(Model.HotelService.THBusiness hBusiness);

    }

    [ServiceContract(Name = "IHCheckinAnalysisByGuestService", Namespace = "http://tempuri.org/")]
    public interface IHCheckinAnalysisByGuestService
    {
        /// <summary>
        /// The argument and the result items share one type. The reply is a fresh list built on the
        /// client, not the object passed in.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THCheckinAnalysisByGuest> SearchHCheckinAnalysisByGuest(Model.HotelService.THCheckinAnalysisByGuest analysis);

    }

    [ServiceContract(Name = "IHCheckinAnalysisByRoomtypeService", Namespace = "http://tempuri.org/")]
    public interface IHCheckinAnalysisByRoomtypeService
    {
        [OperationContract]
        List<Model.HotelService.THCheckinAnalysisByRoomtype> SearchHCheckinAnalysisByRoomtype(Model.HotelService.THCheckinAnalysisByRoomtype analysis);

    }

    [ServiceContract(Name = "IHEventMainService", Namespace = "http://tempuri.org/")]
    public interface IHEventMainService
    {
        [OperationContract]
        List<Model.HotelService.THEventMain> SearchTHEventMain(Model.HotelService.THEventMain thEventMain);

        /// <summary>
        /// pageUtil is passed by ref. WCF sends it in the request and writes the server's returned
        /// copy back into the caller's variable, so afterwards the variable refers to a new object,
        /// while other references to the old PageUtil keep the old values.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THEventMain> SearchTHEventMainByRoomPricePage(Model.HotelService.THEventMain thEventMain, ref Model.RoomModels.PageUtil pageUtil);

        /// <summary>
        /// The filter here is a THEventMainByRoomType, but the items returned are THEventMain.
        /// Request type and result type differ in this operation.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THEventMain> SearchTHEventMainList(Model.HotelService.THEventMainByRoomType thEventByRoomType);

    }

    [ServiceContract(Name = "IHEventPointExchRoomLogService", Namespace = "http://tempuri.org/")]
    public interface IHEventPointExchRoomLogService
    {
        /// <summary>
        /// The parameter has the same name as its type. That is legal C#, and the name is what the
        /// request element is called, so it stays as it stands.
        /// </summary>
        [OperationContract]
        string SaveTHEventPointExchRoomLog(Model.HotelService.THEventPointExchRoomLog THEventPointExchRoomLog);

        /// <summary>
        /// The log is paged with a by-value PageUtil and returned in a ServerPage, the same pattern
        /// as the other non-ref paged searches.
        /// </summary>
        [OperationContract]
        ServerPage<Model.HotelService.THEventPointExchRoomLog> SearchTHEventPointExchRoomLog(Model.HotelService.THEventPointExchRoomLog thEventPointExchRoomLog, Model.RoomModels.PageUtil pageUtil);

    }

    [ServiceContract(Name = "IHInvoiceRecordsService", Namespace = "http://tempuri.org/")]
    public interface IHInvoiceRecordsService
    {
        /// <summary>
        /// Delete and save both answer with bool. A false reply still arrives as a normal result,
        /// while communication failures surface as exceptions instead.
        /// </summary>
        [OperationContract]
        bool DeleteHInvoiceRecords(Model.HotelService.THInvoiceRecords hInvoiceRecords);

        [OperationContract]
        bool SaveHInvoiceRecords(Model.HotelService.THInvoiceRecords hInvoiceRecords);

        [OperationContract]
        ServerPage<Model.HotelService.THInvoiceRecords> SearchHInvoiceRecords(Model.HotelService.THInvoiceRecords thInvoiceRecords, Model.RoomModels.PageUtil pageUtil);

    }

    [ServiceContract(Name = "IHLinkService", Namespace = "http://tempuri.org/")]
    public interface IHLinkService
    {
        /// <summary>
        /// A single string goes out and a bool comes back. No object graph is serialized for this
        /// call.
        /// </summary>
        [OperationContract]
        bool GetLinkSystemControl(string code);

        [OperationContract]
        List<Model.HotelService.THLink> SearchHLink(Model.HotelService.THLink hLink);

    }

    [ServiceContract(Name = "IHSettlementService", Namespace = "http://tempuri.org/")]
    public interface IHSettlementService
    {
        [OperationContract]
        List<Model.HotelService.MemberSettlementMonthReport> SelectMemberSettlementMonthReport(Model.HotelService.ReportInPutPar rip);

    }

    [ServiceContract(Name = "IHShiftService", Namespace = "http://tempuri.org/")]
    public interface IHShiftService
    {
        /// <summary>
        /// Returns one dictionary rather than a list of rows. Its object-typed entries are subject
        /// to the same known-type rule as the dictionary rows elsewhere.
        /// </summary>
        [OperationContract]
        Dictionary<object, object> QueryHShiftSummary(Model.HotelService.THAccounts hAccount);

        [OperationContract]
        string SaveHShiftReport(Model.HotelService.THAccounts hAccount);

        [OperationContract]
        ServerPage<Model.HotelService.THShift> SearchHShift(Model.HotelService.THShift hShift, Model.RoomModels.PageUtil pageUtil);

        /// <summary>
        /// SearchHShiftReport and SaveHShiftReport both take a THAccounts. The search returns a
        /// THShift object, while the save answers with a string.
        /// </summary>
        [OperationContract]
        Model.HotelService.THShift SearchHShiftReport(Model.HotelService.THAccounts hAccount);

    }

    [ServiceContract(Name = "IHUnitAccountService", Namespace = "http://tempuri.org/")]
    public interface IHUnitAccountService
    {
        /// <summary>
        /// LS_SearchHUnitAccount and SearchHUnitAccount take and return the same types but are
        /// distinct operations with distinct actions. Calling one in place of the other reaches a
        /// different server method.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THUnitAccount> LS_SearchHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount);

        /// <summary>
        /// The filter is sent as a dictionary named hasTable. Every key and value in it must be of
        /// a type the serializer can write, or the request fails on the client before it is sent.
        /// </summary>
        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryHUnitAccountPage(Dictionary<object, object> hasTable, Model.RoomModels.PageUtil pageUtil);

        /// <summary>
        /// This save answers with a long, unlike the string and bool results of the other saves.
        /// </summary>
        [OperationContract]
        long SaveHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount);

        /// <summary>
        /// flag is a plain int, sent as given. The client places no range on it.
        /// </summary>
        [OperationContract]
        string SaveUnitAccountSet(List<Model.HotelService.THUnitAccount> hAccounts, int flag);

        [OperationContract]
        List<Model.HotelService.THUnitAccount> SearchHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount);

        [OperationContract]
        List<Dictionary<object, object>> SelectUnitAccount(Model.HotelService.THUnitAccount hUnitAccount);

        [OperationContract]
        ServerPage<Dictionary<object, object>> SelectUnitAccountPage(Model.HotelService.THUnitAccount hUnitAccount, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        string UpdateorAddHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount);

    }

    /// <summary>
    /// This is the largest contract in the file. An operation declared here but absent on the
    /// server compiles and builds normally, yet the call comes back as a fault because no server
    /// method matches its action.
    /// </summary>
    [ServiceContract(Name = "IHotelService", Namespace = "http://tempuri.org/")]
    public interface IHotelService
    {
        /// <summary>
        /// Mirrors WeChatMicroPayCollection: an account, a member, an authCode and a nullable
        /// decimal amount. The operation name is the only difference on the wire.
        /// </summary>
        [OperationContract]
        string AliF2FCollection(Model.HotelService.THAccounts hAccounts, Model.MemberService.TUMember uMember, string authCode, decimal? amount);

        /// <summary>
        /// Refund amounts use decimal?, so a null amount is sent as nil, distinct from zero. remark
        /// travels as a plain string.
        /// </summary>
        [OperationContract]
        string AliPayRefund(Model.HotelService.THAccounts hAccounts, decimal? amount, string remark);

        /// <summary>
        /// Here amount is a non-nullable decimal, so a value is always sent. 0m goes out as 0,
        /// never as nil.
        /// </summary>
        [OperationContract]
        string AlneRiaOrderFlashCheckOut(List<Model.AutoChargingService.TUOrder> orderList, decimal amount);

        [OperationContract]
        bool BatchUpdateHSysConstant(List<Model.HotelService.THSysConstant> hSysConstants);

        /// <summary>
        /// money travels as a double, unlike the decimal amounts of the collection operations. The
        /// server therefore receives the nearest binary double to the caller's value; for example,
        /// 0.1 is not held exactly.
        /// </summary>
        [OperationContract]
        Model.HotelService.MemberByBlance ChangeMemberMoney(string orderno, string cardno, double money);

        /// <summary>
        /// point is a double as well, and type is a plain string sent as given. The reply type
        /// MemberByBlance matches ChangeMemberMoney.
        /// </summary>
        [OperationContract]
        Model.HotelService.MemberByBlance ChangeMemberPoint(string orderno, string cardno, double point, string type);

        [OperationContract]
        string CreditCheckInSettle(Model.AutoChargingService.TUOrder tuOrder, decimal totalRoomFee, decimal otherFee);

        /// <summary>
        /// tid is a non-nullable long, so the request always carries a number; 0 is sent as 0.
        /// </summary>
        [OperationContract]
        string CreditCheckInSettleCancel(long tid, string richReason);

        [OperationContract]
        string DeleteHSettlement(Model.HotelService.THSettlement hSettlement);

        [OperationContract]
        string DeleteHStandard(Model.HotelService.THStandard hStandard);

        [OperationContract]
        List<Model.HotelService.AccStatData> GetAllTeamData(string relaCode);

        [OperationContract]
        Model.HotelService.AccStatData GetAllianceAccStat(string relaCode);

        [OperationContract]
        Model.HotelService.LockMobileSystem GetApiLockMobileSystem(Model.HotelService.LockMobileSystem apt);

        [OperationContract]
        Model.HotelService.XiezhuSystem GetApiXiezhuSystem(Model.HotelService.XiezhuSystem apt);

        [OperationContract]
        Model.HotelService.BreakFastPrintMode GetBreakFastDateSource(string id, string breakFastId, string hotelCode);

        /// <summary>
        /// There is no argument. The DateTime comes back from the server, and the serializer keeps
        /// its DateTimeKind, so a local time arrives with its offset.
        /// </summary>
        [OperationContract]
        DateTime GetDateTime();

        [OperationContract]
        List<string> GetGongAnTypes();

        [OperationContract]
        Model.HotelService.IpadSystem GetIpadIsReboot(Model.HotelService.IpadSystem ipadSystem);

        [OperationContract]
        Model.HotelService.ItvSystem GetItvIsReboot(Model.HotelService.ItvSystem apt);

        [OperationContract]
        Model.HotelService.Member GetMemCardByBigMember(string cardcode);

        [OperationContract]
        string GetRoomDeposit(Dictionary<object, object> param);

        /// <summary>
        /// roomTypeCodes and the five string filters are sent as given. A null string goes out as
        /// nil rather than as an empty string, and the server sees the two differently.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.RoomPriceModelNew> GetRoomPrice(List<string> roomTypeCodes, string checkInType, string customType, string customCode, string checkStandCode, string hotelCode);

        /// <summary>
        /// inTime is serialized with its DateTimeKind. A local DateTime carries the client's
        /// offset, so a server in another time zone may read a different wall-clock value.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THStandard> GetThStandard(string hotelCode, string checkInType, string customerType, string memberType, DateTime inTime);

        [OperationContract]
        bool IsLinkHotelVesion();

        [OperationContract]
        List<Model.HotelService.THSysConstant> LS_SearchHSysConstant(Model.HotelService.THSysConstant hSysConstant);

        [OperationContract]
        List<Model.HotelService.THBusiness> QueryBusinessForAllHotel(Model.HotelService.THBusiness hBusiness);

        [OperationContract]
        List<Model.HotelService.THSysConfig> QuerySysConfig(Model.HotelService.THSysConfig hSysConfig);

        [OperationContract]
        List<Dictionary<object, object>> QueryTHEventExchInfo(Dictionary<object, object> hashtable);

        [OperationContract]
        string QunarCheckOut(Model.UserService.TUOrderRela uOrderRela, Model.AutoChargingService.TUOrder Order);

        /// <summary>
        /// The operation name is kept exactly as written. Operation names are case- and
        /// spelling-sensitive parts of the action.
        /// </summary>
        [OperationContract]
        bool RoolBackCheckOut(string orderRela, Model.AutoChargingService.TUOrder order, string groupMark);

        /// <summary>
        /// One call sends both the print history and its related bill list, so both reach the
        /// server in the same request.
        /// </summary>
        [OperationContract]
        bool SaveBillPrintInfo(Model.HotelService.THPrintHistory hPrintHistory, List<Model.HotelService.THBillRelated> hBillRelatedList);

        /// <summary>
        /// The parameter fCheckOrderRela differs in name from uOrderRela in the neighbouring
        /// operations. Each keeps its own name on the wire.
        /// </summary>
        [OperationContract]
        string SaveFCheckOut(List<Model.HotelService.THAccounts> hAccountslist, Model.UserService.TUOrderRela fCheckOrderRela);

        [OperationContract]
        string SaveGoInvoic(Model.UserService.TUOrderRela uOrderRela, Model.AutoChargingService.TUOrder Order, Model.RoomService.TRRoom Room, Model.UserModels.TUHistoryOrder historyOrder);

        [OperationContract]
        bool SaveHChangeOrder(Model.HotelService.THChangeOrder hChangeOrder);

        [OperationContract]
        string SaveHStandard(Model.HotelService.THStandard hStandard);

        [OperationContract]
        string SaveInvoicing(List<Model.HotelService.THAccounts> hAccountslist, Model.UserService.TUOrderRela uOrderRela);

        [OperationContract]
        string SaveInvoicingAddAccount(List<Model.HotelService.THAccounts> hAccountslist);

        [OperationContract]
        string SaveMergeAcc(Model.HotelService.THAccounts hAccounts, List<Model.HotelService.THAccounts> hAccountsList);

        [OperationContract]
        string SaveNoShowAliCreditOrder(string orderNo);

        [OperationContract]
        bool SaveOrderProperty(Model.AutoChargingService.TUOrder order, string standardType);

        [OperationContract]
        string SavePartialAccounts(List<Model.HotelService.THAccounts> checkOutAccountsList, List<Model.HotelService.THAccounts> transferAccountsList, Model.UserService.TUOrderRela uOrderRela);

        [OperationContract]
        string SaveSplitAcc(Model.HotelService.THAccounts hAccounts, List<Model.HotelService.THAccounts> splitAccountsList);

        /// <summary>
        /// SaveTemporary and SaveTemporaryByAddParkingRecord differ only by the trailing pm
        /// argument. They are separate operations, so adding a parameter here would not turn one
        /// into the other.
        /// </summary>
        [OperationContract]
        string SaveTemporary(List<Model.HotelService.THAccounts> hAccountslist, string flag, string orderNo, List<Model.HotelService.TUBreakfastVoucher> tuBreakFast);

        [OperationContract]
        string SaveTemporaryByAddParkingRecord(List<Model.HotelService.THAccounts> hAccountslist, string flag, string orderNo, List<Model.HotelService.TUBreakfastVoucher> tuBreakFast, Model.UserService.TUParkingManagement pm);

        /// <summary>
        /// Takes no argument and returns a TUOrderRela built on the server.
        /// </summary>
        [OperationContract]
        Model.UserService.TUOrderRela SaveTemporaryOrder();

        [OperationContract]
        bool SaveTransferAccounts(List<Model.HotelService.THAccounts> hAccountsList, Model.AutoChargingService.TUOrder uOrder);

        [OperationContract]
        string SaveUndoCharge(string orderNo);

        /// <summary>
        /// The whole blob returns in a single reply. With text encoding it is base64, a third
        /// larger, so a 60,000-byte file becomes 80,000 characters, which is over the 65,536-byte
        /// default received-message limit of the standard bindings.
        /// </summary>
        [OperationContract]
        byte[] SearchBlobFile(string tableName, long objectId, string attribute);

        [OperationContract]
        ServerPage<Model.HotelService.THChangeOrder> SearchHChangeOrder(Model.HotelService.THChangeOrder hChangeOrder, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        List<Model.HotelService.THHotel> SearchHHotel(Model.HotelService.THHotel hHotel);

        /// <summary>
        /// Like SearchTHEventMainByRoomPricePage, this passes pageUtil by ref. After the call, the
        /// caller's variable holds the server's copy.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THHotel> SearchHHotelPage(Model.HotelService.THHotel hHotel, ref Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        List<Dictionary<object, object>> SearchHRoleAndUserRole(Model.HotelService.THRole hRole, Model.HotelService.THUserRole hUserRole);

        [OperationContract]
        List<Model.HotelService.THSettlement> SearchHSettlement(Model.HotelService.THSettlement hSettlement);

        [OperationContract]
        string SearchHShiftNo();

        [OperationContract]
        Model.HotelService.THShift SearchHShiftObject(Model.HotelService.THShift hShift);

        [OperationContract]
        List<Model.HotelService.THStandard> SearchHStandard(Model.HotelService.THStandard hStandard);

        [OperationContract]
        List<Model.HotelService.THSysConstant> SearchHSysConstant(Model.HotelService.THSysConstant hSysConstant);

        [OperationContract]
        ServerPage<Model.HotelService.THUnitAccount> SearchHUnitAccountByNamePage(Model.HotelService.THUnitAccount hUnitAccount, Model.RoomModels.PageUtil pageUtil);

        /// <summary>
        /// linkCode and sessionId are plain strings sent as given, with no client-side check.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THHotel> SearchHotelsWidthLinkCode(string linkCode, string sessionId);

        [OperationContract]
        ServerPage<Model.HotelService.THUnitAccount> SearchMediAccountByMediNamePage(Model.HotelService.THUnitAccount hUnitAccount, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        List<Dictionary<object, object>> SearchRefundAccounts(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// Takes no argument and returns dictionary rows. Each row is read by key on the client.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> SelectAllYear();

        [OperationContract]
        List<Model.HotelService.CommChildReport> SelectChannelDetail(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Dictionary<object, object>> SelectCheckinAnalysisByChannel(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Model.HotelService.CommChildReport> SelectCommChildReport(Model.HotelService.ReportInPutPar rip);

        [OperationContract]
        List<Model.HotelService.UnitBillSummary> SelectMediBillSummary(Model.HotelService.ReportInPutPar rip);

        [OperationContract]
        List<Model.HotelService.UnitConsumeSummary> SelectMediConsumeSummary(Model.HotelService.ReportInPutPar rip);

        [OperationContract]
        List<Dictionary<object, object>> SelectMediFeatDetailReport(Model.HotelService.ReportInPutPar reportInPutPar);

        [OperationContract]
        List<Dictionary<object, object>> SelectMediFeatSummaryReport(Model.HotelService.ReportInPutPar reportInPutPar);

        [OperationContract]
        string SelectNameByCode(Model.HotelService.THStandard hStandard);

        [OperationContract]
        List<Dictionary<object, object>> SelectReceptionistRoomAndTeam(Model.HotelService.ReportInPutPar reportInPutPar);

        [OperationContract]
        List<Dictionary<object, object>> SelectReceptionistTotal(Model.HotelService.ReportInPutPar reportInPutPar);

        [OperationContract]
        List<Dictionary<object, object>> SelectTHAccountsSingleYuee(Model.HotelService.THAccounts hAccounts);

        /// <summary>
        /// The input is an object-keyed dictionary named table. Its entries must be serializable
        /// types, as with the other dictionary arguments.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.CommChildReport> SelectTHUnitAndMediYSKAcc(Dictionary<object, object> table);

        [OperationContract]
        List<Model.HotelService.CommChildReport> SelectTodayYLChildOrder(Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Model.HotelService.UnitConsumeSummary> SelectUnitConsumeSummary(Model.HotelService.ReportInPutPar rip);

        [OperationContract]
        string SetApiXiezhuSystem(Model.HotelService.XiezhuSystem XZSystem);

        /// <summary>
        /// This configuration setter answers with bool, while SetApiXiezhuSystem answers with
        /// string. Each result is read as its own declared type.
        /// </summary>
        [OperationContract]
        bool Setconfig(string policetype, string hotelcode, Model.HotelService.ApiPoliceType apipoliceconfig);

        [OperationContract]
        string ThirdIpadSystemType(Model.HotelService.IpadSystem ipadSystem);

        [OperationContract]
        string ThirditvSystemType(Model.HotelService.ItvSystem itvSystem);

        [OperationContract]
        string ThridGuestSystemType(Model.HotelService.GuestSystem GuestSystem);

        [OperationContract]
        string UpdateHStandard(Model.HotelService.THStandard hStandard);

        [OperationContract]
        bool UpdateHSysConfig(List<Model.HotelService.THSysConfig> hSysConfigs);

        [OperationContract]
        string UpdateorAddHSettlement(Model.HotelService.THSettlement hSettlement);

        [OperationContract]
        string WeChatMicroPayCollection(Model.HotelService.THAccounts hAccounts, Model.MemberService.TUMember uMember, string authCode, decimal? amount);

        [OperationContract]
        string WeChatPayRefund(Model.HotelService.THAccounts hAccounts, decimal? amount, string remark);

        /// <summary>
        /// This operation name starts with a lowercase s. The action is case-sensitive, so it must
        /// not be recapitalized to match the others.
        /// </summary>
        [OperationContract]
        string setApiLockMobileSystem(Model.HotelService.LockMobileSystem apt);

    }

    [ServiceContract(Name = "INaviGationService", Namespace = "http://tempuri.org/")]
    public interface INaviGationService
    {
        [OperationContract]
        Model.HotelService.NaviGationSystem GetNavigationSystem(Model.HotelService.NaviGationSystem navigationsystem);

        /// <summary>
        /// All five arguments are strings and are sent as given. The server decides what each one
        /// means.
        /// </summary>
        [OperationContract]
        bool RequestNaviGationSystem(string hotelcode, string roomno, string cardno, string type, string method);

        [OperationContract]
        string ThridNaviGationSystemType(Model.HotelService.NaviGationSystem navigationsystem);

    }

    [ServiceContract(Name = "IPoliceService", Namespace = "http://tempuri.org/")]
    public interface IPoliceService
    {
        [OperationContract]
        string GetHaveconfigName(string hotelcode);

        /// <summary>
        /// The parameter order is policetype, then hotelcode, the same order used by Setconfig in
        /// IHotelService.
        /// </summary>
        [OperationContract]
        Model.HotelService.ApiPoliceType Getconfig(string policetype, string hotelcode);

    }

    /// <summary>
    /// This is the only contract in the file that has a client class; PrintDataServiceClient below
    /// implements it.
    /// </summary>
    [ServiceContract(Name = "IPrintDataService", Namespace = "http://tempuri.org/")]
    public interface IPrintDataService
    {
        /// <summary>
        /// isPrint is an int here, while other print operations take a bool named ismake. Each is
        /// serialized as declared, so a caller cannot pass one in place of the other.
        /// </summary>
        [OperationContract]
        Model.HotelService.DetailBillPrintModelS GetBillDetailsDataSourceByFJ(string id, string hotelCode, string type, string orderNo, int isPrint);

        [OperationContract]
        ServerBalance<Dictionary<object, object>> GetBillDetailsDataSourceBySelect(string id, List<string> orderNoList);

        [OperationContract]
        Model.HotelService.CheckInPrintModelS GetCheckinPrintDataSource(string id, string hotelcode, bool ismake);

        [OperationContract]
        Model.HotelService.CheckInPrintModelS GetCheckinTeamPrintDataSource(string id, string hotelcode, bool ismake);

        [OperationContract]
        Model.HotelService.CheckInPrintModelS GetCheckinTogetherRoomPrintDataSource(string id, string hotelcode, bool ismake);

        [OperationContract]
        Model.HotelService.CollectionPrintModelS GetCollectionDataSource(string id, string hotelCode, string type, int i, bool ismake);

        [OperationContract]
        Model.HotelService.DepositPrintModelS GetDepositPrintDataSource(string orderno, string hotelcode, bool ismake);

        [OperationContract]
        Model.HotelService.DestinePrintModelS GetDestineDataSource(string id, string hotelCode, string type);

        [OperationContract]
        Model.HotelService.GoodsInPrintModelS GetGoodInDataSource(string id, string hotelCode);

        [OperationContract]
        Model.HotelService.ParkingTicketPrintModelS GetParkingTicketDataSource(string id, string hotelCode, string orderNo, int isPrint);

        [OperationContract]
        Model.HotelService.PointsRedeemPrintModelS GetPointRedeemDataSource(string id, string hotelCode);

        [OperationContract]
        Model.HotelService.PrePaymentPrintModelS GetPrePaymentDataSource(string id, string hotelCode, string type);

        /// <summary>
        /// This operation takes six arguments, including a long accountid and a bool ismake. They
        /// are written under their declared names in declaration order.
        /// </summary>
        [OperationContract]
        Model.HotelService.RefundPrintModelS GetRefundDataSource(string id, string hotelCode, string type, int i, long accountid, bool ismake);

        [OperationContract]
        Model.HotelService.RightCircumstancesPrintModelS GetRightCircumstancesDataSource(string id, string hotelCode, string accountsId);

        /// <summary>
        /// reson is kept as written because it names the request element.
        /// </summary>
        [OperationContract]
        Model.HotelService.RoomChangePrintModelS GetRoomChangePrintDataSource(string oldroomno, string oldroomtype, string oldroomprice, string reson, string orderno, string hotelcode);

        /// <summary>
        /// billsInfo carries a list alongside scalar totals. A null list and an empty list reach
        /// the server as different values.
        /// </summary>
        [OperationContract]
        Model.HotelService.SettlementPrintModelS GetSettlementDataSource(string id, string hotelCode, int custom_type, int accountCount, decimal accountSum, List<Model.HotelService.BillInfoS> billsInfo);

        [OperationContract]
        Model.HotelService.TeamSummarizingPrintModelS GetTeamSummarizingDataSource(string id, string hotelCode, string type);

        [OperationContract]
        Model.HotelService.VipRechargePrintModelS GetVIPRechInDataSource(string id, string hotelCode);

        [OperationContract]
        Model.HotelService.VipRegistrationPrintModelS GetVIPRegistrationDataSource(string id, string hotelCode);

    }

    public partial class PrintDataServiceClient : ServiceClientBase<IPrintDataService>, IPrintDataService
    {
        /// <summary>
        /// Passes the fixed string "HotelService" to the base constructor. Every instance receives
        /// that same value because no constructor accepts another.
        /// </summary>
        public PrintDataServiceClient() : base("HotelService") { }

        /// <summary>
        /// Each method below forwards its arguments unchanged, in the same order, to the base
        /// class's Channel and returns the reply as is. Nothing catches exceptions, so faults and
        /// communication failures reach the caller.
        /// </summary>
        public Model.HotelService.DetailBillPrintModelS GetBillDetailsDataSourceByFJ(string id, string hotelCode, string type, string orderNo, int isPrint) { return Channel.GetBillDetailsDataSourceByFJ(id, hotelCode, type, orderNo, isPrint); }
        /// <summary>
        /// The orderNoList reference is handed straight to Channel and serialized there. The client
        /// does not filter or copy the list first.
        /// </summary>
        public ServerBalance<Dictionary<object, object>> GetBillDetailsDataSourceBySelect(string id, List<string> orderNoList) { return Channel.GetBillDetailsDataSourceBySelect(id, orderNoList); }
        public Model.HotelService.CheckInPrintModelS GetCheckinPrintDataSource(string id, string hotelcode, bool ismake) { return Channel.GetCheckinPrintDataSource(id, hotelcode, ismake); }
        public Model.HotelService.CheckInPrintModelS GetCheckinTeamPrintDataSource(string id, string hotelcode, bool ismake) { return Channel.GetCheckinTeamPrintDataSource(id, hotelcode, ismake); }
        public Model.HotelService.CheckInPrintModelS GetCheckinTogetherRoomPrintDataSource(string id, string hotelcode, bool ismake) { return Channel.GetCheckinTogetherRoomPrintDataSource(id, hotelcode, ismake); }
        /// <summary>
        /// The int i and bool ismake arguments pass through untouched. The order of arguments must
        /// match the interface declaration, or values land in the wrong request elements.
        /// </summary>
        public Model.HotelService.CollectionPrintModelS GetCollectionDataSource(string id, string hotelCode, string type, int i, bool ismake) { return Channel.GetCollectionDataSource(id, hotelCode, type, i, ismake); }
        public Model.HotelService.DepositPrintModelS GetDepositPrintDataSource(string orderno, string hotelcode, bool ismake) { return Channel.GetDepositPrintDataSource(orderno, hotelcode, ismake); }
        public Model.HotelService.DestinePrintModelS GetDestineDataSource(string id, string hotelCode, string type) { return Channel.GetDestineDataSource(id, hotelCode, type); }
        public Model.HotelService.GoodsInPrintModelS GetGoodInDataSource(string id, string hotelCode) { return Channel.GetGoodInDataSource(id, hotelCode); }
        public Model.HotelService.ParkingTicketPrintModelS GetParkingTicketDataSource(string id, string hotelCode, string orderNo, int isPrint) { return Channel.GetParkingTicketDataSource(id, hotelCode, orderNo, isPrint); }
        public Model.HotelService.PointsRedeemPrintModelS GetPointRedeemDataSource(string id, string hotelCode) { return Channel.GetPointRedeemDataSource(id, hotelCode); }
        public Model.HotelService.PrePaymentPrintModelS GetPrePaymentDataSource(string id, string hotelCode, string type) { return Channel.GetPrePaymentDataSource(id, hotelCode, type); }
        /// <summary>
        /// A six-argument pass-through. accountid stays a long end to end, with no conversion on
        /// the client.
        /// </summary>
        public Model.HotelService.RefundPrintModelS GetRefundDataSource(string id, string hotelCode, string type, int i, long accountid, bool ismake) { return Channel.GetRefundDataSource(id, hotelCode, type, i, accountid, ismake); }
        public Model.HotelService.RightCircumstancesPrintModelS GetRightCircumstancesDataSource(string id, string hotelCode, string accountsId) { return Channel.GetRightCircumstancesDataSource(id, hotelCode, accountsId); }
        /// <summary>
        /// The six strings go in the same order as declared, oldroomno through hotelcode. Swapping
        /// two would still compile but would send each value under the wrong name.
        /// </summary>
        public Model.HotelService.RoomChangePrintModelS GetRoomChangePrintDataSource(string oldroomno, string oldroomtype, string oldroomprice, string reson, string orderno, string hotelcode) { return Channel.GetRoomChangePrintDataSource(oldroomno, oldroomtype, oldroomprice, reson, orderno, hotelcode); }
        /// <summary>
        /// accountCount and accountSum travel alongside billsInfo. The client does not check that
        /// they agree with the list's contents.
        /// </summary>
        public Model.HotelService.SettlementPrintModelS GetSettlementDataSource(string id, string hotelCode, int custom_type, int accountCount, decimal accountSum, List<Model.HotelService.BillInfoS> billsInfo) { return Channel.GetSettlementDataSource(id, hotelCode, custom_type, accountCount, accountSum, billsInfo); }
        public Model.HotelService.TeamSummarizingPrintModelS GetTeamSummarizingDataSource(string id, string hotelCode, string type) { return Channel.GetTeamSummarizingDataSource(id, hotelCode, type); }
        public Model.HotelService.VipRechargePrintModelS GetVIPRechInDataSource(string id, string hotelCode) { return Channel.GetVIPRechInDataSource(id, hotelCode); }
        /// <summary>
        /// This is the last forwarder. As with the others, the base class's Channel must already be
        /// usable when it is called.
        /// </summary>
        public Model.HotelService.VipRegistrationPrintModelS GetVIPRegistrationDataSource(string id, string hotelCode) { return Channel.GetVIPRegistrationDataSource(id, hotelCode); }
    }

    [ServiceContract(Name = "IRolePermService", Namespace = "http://tempuri.org/")]
    public interface IRolePermService
    {
        /// <summary>
        /// The argument and the result items share the THRolePerm type. The returned list holds new
        /// objects built on the client.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THRolePerm> SearchHRolePerm(Model.HotelService.THRolePerm hRolePerm);

        [OperationContract]
        string UpdateorAddHRolePerm(Model.HotelService.THRolePerm obj);

        /// <summary>
        /// Delete answers with a string, as in IUserRoleService and IUserService below.
        /// </summary>
        [OperationContract]
        string DeleteHRolePerm(Model.HotelService.THRolePerm hRolePerm);

    }

    [ServiceContract(Name = "ISaveOutService", Namespace = "http://tempuri.org/")]
    public interface ISaveOutService
    {
        /// <summary>
        /// OutTeam, OutUnionRoom and SaveCheckOutCustomer return a CheckOutResponse, while SaveOut
        /// returns a string.
        /// </summary>
        [OperationContract]
        Model.HotelService.CheckOutResponse OutTeam(List<Model.AutoChargingService.TUOrder> tuOrderList, bool flag, string hotelCode, string thirdType);

        [OperationContract]
        Model.HotelService.CheckOutResponse OutUnionRoom(List<Model.AutoChargingService.TUOrder> orderList, string hotelCode, string thirdType);

        /// <summary>
        /// This has the same four-argument signature as SaveGoInvoic in IHotelService, but it
        /// belongs to a different contract, so its action differs and the server dispatches it
        /// separately.
        /// </summary>
        [OperationContract]
        string SaveOut(Model.UserService.TUOrderRela uOrderRela, Model.AutoChargingService.TUOrder Order, Model.RoomService.TRRoom Room, Model.UserModels.TUHistoryOrder historyOrder);

        [OperationContract]
        Model.HotelService.CheckOutResponse SaveCheckOutCustomer(Model.AutoChargingService.TUOrder tuOrder, string hotelCode, string thirdType);

    }

    [ServiceContract(Name = "IUserRoleService", Namespace = "http://tempuri.org/")]
    public interface IUserRoleService
    {
        /// <summary>
        /// Delete, search and add-or-update each take a single THUserRole; only the update's
        /// parameter is named obj.
        /// </summary>
        [OperationContract]
        string DeleteHUserRole(Model.HotelService.THUserRole hUserRole);

        [OperationContract]
        List<Model.HotelService.THUserRole> SearchHUserRole(Model.HotelService.THUserRole hUserRole);

        [OperationContract]
        string UpdateorAddHUserRole(Model.HotelService.THUserRole obj);

    }

    [ServiceContract(Name = "IUserService", Namespace = "http://tempuri.org/")]
    public interface IUserService
    {
        /// <summary>
        /// The argument and the result items share the THUser type, following the search pattern
        /// used throughout.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.THUser> SearchHUser(Model.HotelService.THUser hUser);

        [OperationContract]
        string UpdateorAddHUser(Model.HotelService.THUser obj);

        /// <summary>
        /// As in the other contracts, the delete answers with a string, while its update sibling
        /// uses obj as the parameter name.
        /// </summary>
        [OperationContract]
        string DeleteHUser(Model.HotelService.THUser hUser);

    }
}
