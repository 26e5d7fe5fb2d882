// HotelConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class HotelConnect
    {
        /// <summary>
        /// Every call here has the same shape. Each argument goes through Conv.To into the type the
        /// contract operation takes. ServiceInvoker.Call then runs the lambda against the named
        /// contract interface with the endpoint name "HotelService", and the reply goes through
        /// Conv.To into the client's return type. ServiceInvoker.Call hands back the reply itself
        /// rather than a task, so the calling thread waits for the server. Here both account lists
        /// go to IHAccounts.AccountsClear, and its string reply is returned.
        /// </summary>
        public static string AccountsClear(List<Model.HotelService.THUnitAccount> pendingAccountsList, List<Model.HotelService.THUnitAccount> settlementAccountsList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.AccountsClear(Conv.To<List<Model.HotelService.THUnitAccount>>(pendingAccountsList), Conv.To<List<Model.HotelService.THUnitAccount>>(settlementAccountsList))));
        }

        /// <summary>
        /// Sends the account, the member, the scanned auth code and the nullable amount to
        /// IHotelService.AliF2FCollection, and returns its string reply.
        /// </summary>
        public static string AliF2FCollection(Model.HotelService.THAccounts hAccounts, Model.MemberService.TUMember uMember, string authCode, decimal? amount, ref long? id)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.AliF2FCollection(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<Model.MemberService.TUMember>(uMember), Conv.To<string>(authCode), Conv.To<decimal?>(amount))));
        }

        /// <summary>
        /// The non-nullable amount is converted to decimal? because the AliPayRefund operation
        /// takes that type; the account and remark go with it.
        /// </summary>
        public static string AliPayRefund(Model.HotelService.THAccounts hAccounts, decimal amount, string remark, ref long? id)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.AliPayRefund(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<decimal?>(amount), Conv.To<string>(remark))));
        }

        /// <summary>
        /// The order array becomes a List&lt;TUOrder&gt; for the operation, and the amount goes as
        /// a decimal.
        /// </summary>
        public static string AlneRiaOrderFlashCheckOut(Model.AutoChargingService.TUOrder[] orderList, decimal amount)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.AlneRiaOrderFlashCheckOut(Conv.To<List<Model.AutoChargingService.TUOrder>>(orderList), Conv.To<decimal>(amount))));
        }

        /// <summary>
        /// The constants array becomes a List for BatchUpdateHSysConstant, and the operation's bool
        /// reply is returned.
        /// </summary>
        public static bool BatchUpdateHSysConstant(Model.HotelService.THSysConstant[] hSysConstants)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.BatchUpdateHSysConstant(Conv.To<List<Model.HotelService.THSysConstant>>(hSysConstants))));
        }

        /// <summary>
        /// Order number, card number and a double amount go to ChangeMemberMoney, and the
        /// MemberByBlance reply is passed through Conv.To into the same type.
        /// </summary>
        public static Model.HotelService.MemberByBlance ChangeMemberMoney(string orderno, string cardno, double money)
        {
            return Conv.To<Model.HotelService.MemberByBlance>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.MemberByBlance>("HotelService", c => c.ChangeMemberMoney(Conv.To<string>(orderno), Conv.To<string>(cardno), Conv.To<double>(money))));
        }

        /// <summary>
        /// Turns the enum into text with ToString, which gives the member's name, or the number as
        /// text for a value that names no member. It then defers to the string overload.
        /// </summary>
        public static Model.HotelService.MemberByBlance ChangeMemberPoint(string orderno, string cardno, double point, Model.HotelService.BigMemberTypeByIntegalType type)
        {
            return ChangeMemberPoint(orderno, cardno, point, type.ToString());
        }

        /// <summary>
        /// The type string reaches ChangeMemberPoint as given, beside the order number, card number
        /// and a double point count.
        /// </summary>
        public static Model.HotelService.MemberByBlance ChangeMemberPoint(string orderno, string cardno, double point, string type)
        {
            return Conv.To<Model.HotelService.MemberByBlance>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.MemberByBlance>("HotelService", c => c.ChangeMemberPoint(Conv.To<string>(orderno), Conv.To<string>(cardno), Conv.To<double>(point), Conv.To<string>(type))));
        }

        /// <summary>
        /// Calls SaveCollectionHAccounts on IHAccounts. id is assigned null before the call, and
        /// the reply carries only the result string.
        /// </summary>
        public static string CollectionHAccounts(Model.HotelService.THAccounts hAccounts, Model.MemberService.TUMember uMember, out long? id)
        {
            id = null;
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveCollectionHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<Model.MemberService.TUMember>(uMember))));
        }

        /// <summary>
        /// Sends the order with the room fee and the other fee as separate decimals to
        /// CreditCheckInSettle.
        /// </summary>
        public static string CreditCheckInSettle(Model.AutoChargingService.TUOrder tuOrder, decimal totalRoomFee, decimal otherFee)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.CreditCheckInSettle(Conv.To<Model.AutoChargingService.TUOrder>(tuOrder), Conv.To<decimal>(totalRoomFee), Conv.To<decimal>(otherFee))));
        }

        /// <summary>
        /// Sends the numeric id and a reason text, and returns the operation's string.
        /// </summary>
        public static string CreditCheckInSettleCancel(long tid, string richReason)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.CreditCheckInSettleCancel(Conv.To<long>(tid), Conv.To<string>(richReason))));
        }

        /// <summary>
        /// Goes through IHInvoiceRecordsService rather than IHotelService, and returns its bool
        /// reply.
        /// </summary>
        public static bool DeleteHInvoiceRecords(Model.HotelService.THInvoiceRecords hInvoiceRecords)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHInvoiceRecordsService, bool>("HotelService", c => c.DeleteHInvoiceRecords(Conv.To<Model.HotelService.THInvoiceRecords>(hInvoiceRecords))));
        }

        /// <summary>
        /// Deletes through IHotelService and returns the server's string.
        /// </summary>
        public static string DeleteHSettlement(Model.HotelService.THSettlement hSettlement)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.DeleteHSettlement(Conv.To<Model.HotelService.THSettlement>(hSettlement))));
        }

        /// <summary>
        /// Deletes a standard; pairs with SaveHStandard and UpdateHStandard, all returning strings.
        /// </summary>
        public static string DeleteHStandard(Model.HotelService.THStandard hStandard)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.DeleteHStandard(Conv.To<Model.HotelService.THStandard>(hStandard))));
        }

        /// <summary>
        /// Maps to SaveFreeHAccounts on IHAccounts.
        /// </summary>
        public static string FreeHAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveFreeHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Returns the AccStatData rows for the relation code as a List.
        /// </summary>
        public static List<Model.HotelService.AccStatData> GetAllTeamData(string relaCode)
        {
            return Conv.To<List<Model.HotelService.AccStatData>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.AccStatData>>("HotelService", c => c.GetAllTeamData(Conv.To<string>(relaCode))));
        }

        /// <summary>
        /// Takes the same relation-code argument as GetAllTeamData, but the operation returns a
        /// single AccStatData.
        /// </summary>
        public static Model.HotelService.AccStatData GetAllianceAccStat(string relaCode)
        {
            return Conv.To<Model.HotelService.AccStatData>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.AccStatData>("HotelService", c => c.GetAllianceAccStat(Conv.To<string>(relaCode))));
        }

        /// <summary>
        /// orderNo defaults to null and isPrint to 0, and both are sent as given to
        /// IPrintDataService.
        /// </summary>
        public static Model.HotelService.DetailBillPrintModelS GetBillDetailsDataSourceByFJ(string id, string hotelCode, string type, string orderNo = null, int isPrint = default(int))
        {
            return Conv.To<Model.HotelService.DetailBillPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.DetailBillPrintModelS>("HotelService", c => c.GetBillDetailsDataSourceByFJ(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(type), Conv.To<string>(orderNo), Conv.To<int>(isPrint))));
        }

        /// <summary>
        /// The server sends a ServerBalance of untyped dictionary rows, and Conv.To rebuilds it as
        /// a BalanceMode of Accounts.
        /// </summary>
        public static Model.HotelService.BalanceMode<Model.HotelModels.Accounts> GetBillDetailsDataSourceBySelect(string id, List<string> orderNoList)
        {
            return Conv.To<Model.HotelService.BalanceMode<Model.HotelModels.Accounts>>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, ServerBalance<Dictionary<object, object>>>("HotelService", c => c.GetBillDetailsDataSourceBySelect(Conv.To<string>(id), Conv.To<List<string>>(orderNoList))));
        }

        /// <summary>
        /// Calls the operation spelled GetBreakFastDateSource, with the id, the breakfast id and
        /// the hotel code.
        /// </summary>
        public static Model.HotelService.BreakFastPrintMode GetBreakFastDataSource(string id, string breakFastId, string hotelCode)
        {
            return Conv.To<Model.HotelService.BreakFastPrintMode>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.BreakFastPrintMode>("HotelService", c => c.GetBreakFastDateSource(Conv.To<string>(id), Conv.To<string>(breakFastId), Conv.To<string>(hotelCode))));
        }

        /// <summary>
        /// The print-data calls that follow share a pattern: an id, the hotel code and usually the
        /// ismake flag go to IPrintDataService, and a typed print model comes back. This one serves
        /// a single check-in.
        /// </summary>
        public static Model.HotelService.CheckInPrintModelS GetCheckinPrintDataSource(string id, string hotelcode, bool ismake)
        {
            return Conv.To<Model.HotelService.CheckInPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.CheckInPrintModelS>("HotelService", c => c.GetCheckinPrintDataSource(Conv.To<string>(id), Conv.To<string>(hotelcode), Conv.To<bool>(ismake))));
        }

        /// <summary>
        /// Team variant of the check-in print data, with the same arguments.
        /// </summary>
        public static Model.HotelService.CheckInPrintModelS GetCheckinTeamPrintDataSource(string id, string hotelcode, bool ismake)
        {
            return Conv.To<Model.HotelService.CheckInPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.CheckInPrintModelS>("HotelService", c => c.GetCheckinTeamPrintDataSource(Conv.To<string>(id), Conv.To<string>(hotelcode), Conv.To<bool>(ismake))));
        }

        /// <summary>
        /// Shared-room variant of the check-in print data, with the same arguments.
        /// </summary>
        public static Model.HotelService.CheckInPrintModelS GetCheckinTogetherRoomPrintDataSource(string id, string hotelcode, bool ismake)
        {
            return Conv.To<Model.HotelService.CheckInPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.CheckInPrintModelS>("HotelService", c => c.GetCheckinTogetherRoomPrintDataSource(Conv.To<string>(id), Conv.To<string>(hotelcode), Conv.To<bool>(ismake))));
        }

        /// <summary>
        /// Adds a type string and an int i to the usual id, hotel code and ismake.
        /// </summary>
        public static Model.HotelService.CollectionPrintModelS GetCollectionDataSource(string id, string hotelCode, string type, int i, bool ismake)
        {
            return Conv.To<Model.HotelService.CollectionPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.CollectionPrintModelS>("HotelService", c => c.GetCollectionDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(type), Conv.To<int>(i), Conv.To<bool>(ismake))));
        }

        /// <summary>
        /// Returns the DateTime the server's GetDateTime operation gives, not the local clock.
        /// </summary>
        public static DateTime GetDateTime()
        {
            return Conv.To<DateTime>(ServiceInvoker.Call<Model.HotelService.IHotelService, DateTime>("HotelService", c => c.GetDateTime()));
        }

        /// <summary>
        /// Keyed by order number rather than by id.
        /// </summary>
        public static Model.HotelService.DepositPrintModelS GetDepositPrintDataSource(string orderno, string hotelcode, bool ismake)
        {
            return Conv.To<Model.HotelService.DepositPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.DepositPrintModelS>("HotelService", c => c.GetDepositPrintDataSource(Conv.To<string>(orderno), Conv.To<string>(hotelcode), Conv.To<bool>(ismake))));
        }

        /// <summary>
        /// Reservation print data by id, hotel code and type, with no ismake flag.
        /// </summary>
        public static Model.HotelService.DestinePrintModelS GetDestineDataSource(string id, string hotelCode, string type)
        {
            return Conv.To<Model.HotelService.DestinePrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.DestinePrintModelS>("HotelService", c => c.GetDestineDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(type))));
        }

        /// <summary>
        /// Returns the list of strings from GetGongAnTypes.
        /// </summary>
        public static List<string> GetGongAnTypes()
        {
            return Conv.To<List<string>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<string>>("HotelService", c => c.GetGongAnTypes()));
        }

        /// <summary>
        /// Goods-in print data by id and hotel code.
        /// </summary>
        public static Model.HotelService.GoodsInPrintModelS GetGoodInDataSource(string id, string hotelCode)
        {
            return Conv.To<Model.HotelService.GoodsInPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.GoodsInPrintModelS>("HotelService", c => c.GetGoodInDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode))));
        }

        /// <summary>
        /// Uses the IPoliceService contract.
        /// </summary>
        public static string GetHaveconfigName(string hotelcode)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IPoliceService, string>("HotelService", c => c.GetHaveconfigName(Conv.To<string>(hotelcode))));
        }

        /// <summary>
        /// Sends the IpadSystem object and returns the one the server replies with.
        /// </summary>
        public static Model.HotelService.IpadSystem GetIpadIsReboot(Model.HotelService.IpadSystem ipadSystem)
        {
            return Conv.To<Model.HotelService.IpadSystem>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.IpadSystem>("HotelService", c => c.GetIpadIsReboot(Conv.To<Model.HotelService.IpadSystem>(ipadSystem))));
        }

        /// <summary>
        /// An argument that is not an ItvSystem, null included, goes through GetGuestIsReboot, and
        /// that result is converted to ItvSystem. An ItvSystem is cast and passed to the operation
        /// without Conv.To, and the reply also comes back without it.
        /// </summary>
        public static Model.HotelService.ItvSystem GetItvIsReboot(Model.HotelService.GuestSystem apt)
        {
            if (!(apt is Model.HotelService.ItvSystem))
            {
                return Conv.To<Model.HotelService.ItvSystem>(GetGuestIsReboot(apt));
            }
            return ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.ItvSystem>("HotelService", c => c.GetItvIsReboot((Model.HotelService.ItvSystem)apt));
        }

        /// <summary>
        /// Uses IHLinkService: the code string goes in and a bool comes back.
        /// </summary>
        public static bool GetLinkSystemControl(string code)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHLinkService, bool>("HotelService", c => c.GetLinkSystemControl(Conv.To<string>(code))));
        }

        /// <summary>
        /// Calls GetApiLockMobileSystem.
        /// </summary>
        public static Model.HotelService.LockMobileSystem GetLockMSystem(Model.HotelService.LockMobileSystem apt)
        {
            return Conv.To<Model.HotelService.LockMobileSystem>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.LockMobileSystem>("HotelService", c => c.GetApiLockMobileSystem(Conv.To<Model.HotelService.LockMobileSystem>(apt))));
        }

        /// <summary>
        /// Calls GetMemCardByBigMember with the card code.
        /// </summary>
        public static Model.HotelService.Member GetMemCard(string cardcode)
        {
            return Conv.To<Model.HotelService.Member>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.Member>("HotelService", c => c.GetMemCardByBigMember(Conv.To<string>(cardcode))));
        }

        /// <summary>
        /// Calls GetNavigationSystem on INaviGationService.
        /// </summary>
        public static Model.HotelService.NaviGationSystem GetNaviGationIsReboot(Model.HotelService.NaviGationSystem navigationsystem)
        {
            return Conv.To<Model.HotelService.NaviGationSystem>(ServiceInvoker.Call<Model.HotelService.INaviGationService, Model.HotelService.NaviGationSystem>("HotelService", c => c.GetNavigationSystem(Conv.To<Model.HotelService.NaviGationSystem>(navigationsystem))));
        }

        /// <summary>
        /// Parking-ticket print data by id, hotel code, order number and isPrint. Here isPrint must
        /// be supplied, unlike in GetBillDetailsDataSourceByFJ.
        /// </summary>
        public static Model.HotelService.ParkingTicketPrintModelS GetParkingTicketDataSource(string id, string hotelCode, string orderNo, int isPrint)
        {
            return Conv.To<Model.HotelService.ParkingTicketPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.ParkingTicketPrintModelS>("HotelService", c => c.GetParkingTicketDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(orderNo), Conv.To<int>(isPrint))));
        }

        /// <summary>
        /// Prepayment print data by id, hotel code and type.
        /// </summary>
        public static Model.HotelService.PrePaymentPrintModelS GetPrePaymentDataSource(string id, string hotelCode, string type)
        {
            return Conv.To<Model.HotelService.PrePaymentPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.PrePaymentPrintModelS>("HotelService", c => c.GetPrePaymentDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(type))));
        }

        /// <summary>
        /// Refund print data: besides id, hotel code, type, i and ismake, it takes the account id
        /// as a long.
        /// </summary>
        public static Model.HotelService.RefundPrintModelS GetRefundDataSource(string id, string hotelCode, string type, int i, long accountid, bool ismake)
        {
            return Conv.To<Model.HotelService.RefundPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.RefundPrintModelS>("HotelService", c => c.GetRefundDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(type), Conv.To<int>(i), Conv.To<long>(accountid), Conv.To<bool>(ismake))));
        }

        /// <summary>
        /// accountsId is a string here, not a number.
        /// </summary>
        public static Model.HotelService.RightCircumstancesPrintModelS GetRightCircumstancesDataSource(string id, string hotelCode, string accountsId)
        {
            return Conv.To<Model.HotelService.RightCircumstancesPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.RightCircumstancesPrintModelS>("HotelService", c => c.GetRightCircumstancesDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(accountsId))));
        }

        /// <summary>
        /// Every value, the old room price included, is sent as a string.
        /// </summary>
        public static Model.HotelService.RoomChangePrintModelS GetRoomChangePrintDataSource(string oldroomno, string oldroomtype, string oldroomprice, string reson, string orderno, string hotelcode)
        {
            return Conv.To<Model.HotelService.RoomChangePrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.RoomChangePrintModelS>("HotelService", c => c.GetRoomChangePrintDataSource(Conv.To<string>(oldroomno), Conv.To<string>(oldroomtype), Conv.To<string>(oldroomprice), Conv.To<string>(reson), Conv.To<string>(orderno), Conv.To<string>(hotelcode))));
        }

        /// <summary>
        /// The stay dictionary is captured by the lambda and sent without Conv.To. roomTypes is
        /// joined with commas, so {"A","B"} becomes "A,B", and a null array throws from string.Join
        /// before any call. customerCode fills the member, unit and medi keys alike.
        /// </summary>
        public static decimal? GetRoomDeposit(string[] roomTypes, int days, int checkInType, string guestSource, object customerCode, object standardCode, object hotelCode)
        {
            // The rooms' types and the stay under the names of an order row, which the server prices as an extension's.
            var stay = new Dictionary<object, object> { { "room_types", string.Join(",", roomTypes) }, { "days", days }, { "standard_type", checkInType }, { "market_type", guestSource }, { "member_acc_no", customerCode }, { "unit_acc_no", customerCode }, { "medi_code", customerCode }, { "standard", standardCode }, { "hotel_code", hotelCode } };
            // The server answers with a string, which Conv.To turns into the decimal? result.
            return Conv.To<decimal?>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.GetRoomDeposit(stay)));
        }

        /// <summary>
        /// The reply is returned as received, without Conv.To, so a null list stays null; only the
        /// code array is converted, into a List.
        /// </summary>
        public static List<Model.HotelService.RoomPriceModelNew> GetRoomPrice(string[] roomTypeCodes, string checkInType, string customType, string customCode, string checkStandCode, string hotelCode)
        {
            return (ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.RoomPriceModelNew>>("HotelService", c => c.GetRoomPrice(Conv.To<List<string>>(roomTypeCodes), Conv.To<string>(checkInType), Conv.To<string>(customType), Conv.To<string>(customCode), Conv.To<string>(checkStandCode), Conv.To<string>(hotelCode))));
        }

        /// <summary>
        /// Settlement print data: billsInfo goes as a List, the count as an int and the sum as a
        /// decimal.
        /// </summary>
        public static Model.HotelService.SettlementPrintModelS GetSettlementDataSource(string id, string hotelCode, int custom_type, int accountCount, decimal accountSum, List<Model.HotelService.BillInfoS> billsInfo)
        {
            return Conv.To<Model.HotelService.SettlementPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.SettlementPrintModelS>("HotelService", c => c.GetSettlementDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<int>(custom_type), Conv.To<int>(accountCount), Conv.To<decimal>(accountSum), Conv.To<List<Model.HotelService.BillInfoS>>(billsInfo))));
        }

        /// <summary>
        /// Team summary print data by id, hotel code and type.
        /// </summary>
        public static Model.HotelService.TeamSummarizingPrintModelS GetTeamSummarizingDataSource(string id, string hotelCode, string type)
        {
            return Conv.To<Model.HotelService.TeamSummarizingPrintModelS>(ServiceInvoker.Call<Model.HotelService.IPrintDataService, Model.HotelService.TeamSummarizingPrintModelS>("HotelService", c => c.GetTeamSummarizingDataSource(Conv.To<string>(id), Conv.To<string>(hotelCode), Conv.To<string>(type))));
        }

        /// <summary>
        /// The List reply is converted to an array, and inTime goes as a DateTime.
        /// </summary>
        public static Model.HotelService.THStandard[] GetThStandard(string hotelCode, string checkInType, string customerType, string memberType, DateTime inTime)
        {
            return Conv.To<Model.HotelService.THStandard[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THStandard>>("HotelService", c => c.GetThStandard(Conv.To<string>(hotelCode), Conv.To<string>(checkInType), Conv.To<string>(customerType), Conv.To<string>(memberType), Conv.To<DateTime>(inTime))));
        }

        /// <summary>
        /// Calls GetApiXiezhuSystem.
        /// </summary>
        public static Model.HotelService.XiezhuSystem GetXiezhuSystem(Model.HotelService.XiezhuSystem apt)
        {
            return Conv.To<Model.HotelService.XiezhuSystem>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.XiezhuSystem>("HotelService", c => c.GetApiXiezhuSystem(Conv.To<Model.HotelService.XiezhuSystem>(apt))));
        }

        /// <summary>
        /// Reads through IPoliceService, while Setconfig writes through IHotelService.
        /// </summary>
        public static Model.HotelService.ApiPoliceType Getconfig(string policetype, string hotelcode)
        {
            return Conv.To<Model.HotelService.ApiPoliceType>(ServiceInvoker.Call<Model.HotelService.IPoliceService, Model.HotelService.ApiPoliceType>("HotelService", c => c.Getconfig(Conv.To<string>(policetype), Conv.To<string>(hotelcode))));
        }

        /// <summary>
        /// Calls SaveGuaHAccounts with the account, the unit account and the paid account.
        /// </summary>
        public static string GuaHAccounts(Model.HotelService.THAccounts hAccounts, Model.HotelService.THUnitAccount hUnitAccount1, Model.HotelService.THAccounts hAccounts_paid1)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveGuaHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount1), Conv.To<Model.HotelService.THAccounts>(hAccounts_paid1))));
        }

        /// <summary>
        /// Returns the bool from IsLinkHotelVesion.
        /// </summary>
        public static bool IsLinkHotelVesion()
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.IsLinkHotelVesion()));
        }

        /// <summary>
        /// Takes the same filter type as SearchHSysConstant but calls the LS_ operation, and
        /// returns a List rather than an ObservableCollection.
        /// </summary>
        public static List<Model.HotelService.THSysConstant> LS_SearchHSysConstant(Model.HotelService.THSysConstant hSysConstant)
        {
            return Conv.To<List<Model.HotelService.THSysConstant>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THSysConstant>>("HotelService", c => c.LS_SearchHSysConstant(Conv.To<Model.HotelService.THSysConstant>(hSysConstant))));
        }

        /// <summary>
        /// LS_ variant of the unit-account search on IHUnitAccountService.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THUnitAccount> LS_SearchHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THUnitAccount>>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, List<Model.HotelService.THUnitAccount>>("HotelService", c => c.LS_SearchHUnitAccount(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount))));
        }

        /// <summary>
        /// Calls SaveOtherHAccounts.
        /// </summary>
        public static string OtherHAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveOtherHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// The order goes to SaveCheckOutCustomer without Conv.To, and the operation's third
        /// argument is always null.
        /// </summary>
        public static Model.HotelService.CheckOutResponse OutCustomer(Model.AutoChargingService.TUOrder tUOrder, string hotelCode)
        {
            return Conv.To<Model.HotelService.CheckOutResponse>(ServiceInvoker.Call<Model.HotelService.ISaveOutService, Model.HotelService.CheckOutResponse>("HotelService", c => c.SaveCheckOutCustomer(tUOrder, Conv.To<string>(hotelCode), default(string))));
        }

        /// <summary>
        /// The order list and the flag go to OutTeam on ISaveOutService, and the last argument is
        /// always null.
        /// </summary>
        public static Model.HotelService.CheckOutResponse OutTeam(List<Model.AutoChargingService.TUOrder> tuOrderList, bool flag, string hotelCode)
        {
            return Conv.To<Model.HotelService.CheckOutResponse>(ServiceInvoker.Call<Model.HotelService.ISaveOutService, Model.HotelService.CheckOutResponse>("HotelService", c => c.OutTeam(Conv.To<List<Model.AutoChargingService.TUOrder>>(tuOrderList), Conv.To<bool>(flag), Conv.To<string>(hotelCode), default(string))));
        }

        /// <summary>
        /// Calls OutUnionRoom on ISaveOutService, with null as the last argument.
        /// </summary>
        public static Model.HotelService.CheckOutResponse OutUnionRoom(List<Model.AutoChargingService.TUOrder> orderList, string hotelCode)
        {
            return Conv.To<Model.HotelService.CheckOutResponse>(ServiceInvoker.Call<Model.HotelService.ISaveOutService, Model.HotelService.CheckOutResponse>("HotelService", c => c.OutUnionRoom(Conv.To<List<Model.AutoChargingService.TUOrder>>(orderList), Conv.To<string>(hotelCode), default(string))));
        }

        /// <summary>
        /// Business rows for all hotels matching the filter.
        /// </summary>
        public static List<Model.HotelService.THBusiness> QueryBusinessForAllHotel(Model.HotelService.THBusiness hBusiness)
        {
            return Conv.To<List<Model.HotelService.THBusiness>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THBusiness>>("HotelService", c => c.QueryBusinessForAllHotel(Conv.To<Model.HotelService.THBusiness>(hBusiness))));
        }

        /// <summary>
        /// Each THAccounts in the reply is wrapped as a RefundAccounts with ThAccount set, in reply
        /// order; a null reply throws from Select.
        /// </summary>
        public static ObservableCollection<Model.HotelService.RefundAccounts> QueryConRoomTHAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return new ObservableCollection<Model.HotelService.RefundAccounts>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Model.HotelService.THAccounts>>("HotelService", c => c.QueryConRoomTHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))).Select(a => new Model.HotelService.RefundAccounts { ThAccount = a }));
        }

        /// <summary>
        /// The reply is untyped dictionary rows, which Conv.To maps to Accounts.
        /// </summary>
        public static ObservableCollection<Model.HotelModels.Accounts> QueryHAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<ObservableCollection<Model.HotelModels.Accounts>>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Dictionary<object, object>>>("HotelService", c => c.QueryHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// A ServerPage of dictionary rows comes back and becomes a DataPage of Accounts carrying
        /// the page settings.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelModels.Accounts> QueryHAccountsPage(Model.HotelService.THAccounts hAccounts, Model.RoomModels.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelModels.Accounts>>(ServiceInvoker.Call<Model.HotelService.IHAccounts, ServerPage<Dictionary<object, object>>>("HotelService", c => c.QueryHAccountsPage(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// The summary arrives as a single dictionary, which Conv.To maps to ShiftSummaryModel.
        /// </summary>
        public static Model.HotelService.ShiftSummaryModel QueryHShiftSummary(Model.HotelService.THAccounts hAccount)
        {
            return Conv.To<Model.HotelService.ShiftSummaryModel>(ServiceInvoker.Call<Model.HotelService.IHShiftService, Dictionary<object, object>>("HotelService", c => c.QueryHShiftSummary(Conv.To<Model.HotelService.THAccounts>(hAccount))));
        }

        /// <summary>
        /// Takes a raw dictionary filter and returns a RoomModels.DataPage, whereas
        /// SelectUnitAccountPage returns a UserModels.DataPage.
        /// </summary>
        public static Model.RoomModels.DataPage<CustomerManagement.Bussiness.AClearingModel> QueryHUnitAccountPage(Dictionary<object, object> hasTable, Model.RoomModels.PageUtil pageUtil)
        {
            return Conv.To<Model.RoomModels.DataPage<CustomerManagement.Bussiness.AClearingModel>>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, ServerPage<Dictionary<object, object>>>("HotelService", c => c.QueryHUnitAccountPage(Conv.To<Dictionary<object, object>>(hasTable), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Yearly business sums through IHBusinessService.
        /// </summary>
        public static List<Model.HotelService.THBusiness> QuerySumBusinessForYear(Model.HotelService.THBusiness hBusiness)
        {
            return Conv.To<List<Model.HotelService.THBusiness>>(ServiceInvoker.Call<Model.HotelService.IHBusinessService, List<Model.HotelService.THBusiness>>("HotelService", c => c.QuerySumBusinessForYear(Conv.To<Model.HotelService.THBusiness>(hBusiness))));
        }

        /// <summary>
        /// Only the first row of the report is kept. A null or empty reply gives a blank
        /// THSumBusiness, so ThSumBusiness is never null.
        /// </summary>
        public static Model.HotelModels.HSumBusinessReports QuerySumBusinessReport(Model.HotelService.THBusiness hBusiness)
        {
            var rows = ServiceInvoker.Call<Model.HotelService.IHBusinessService, List<Dictionary<object, object>>>("HotelService", c => c.QuerySumBusinessReport(Conv.To<Model.HotelService.THBusiness>(hBusiness)));
            return new Model.HotelModels.HSumBusinessReports { ThSumBusiness = rows != null && rows.Count > 0 ? Conv.To<Model.HotelModels.THSumBusiness>(rows[0]) : new Model.HotelModels.THSumBusiness() };
        }

        /// <summary>
        /// Config rows from QuerySysConfig as an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THSysConfig> QuerySysConfig(Model.HotelService.THSysConfig hSysConfig)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THSysConfig>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THSysConfig>>("HotelService", c => c.QuerySysConfig(Conv.To<Model.HotelService.THSysConfig>(hSysConfig))));
        }

        /// <summary>
        /// A dictionary filter goes in and dictionary rows come out, both passed through Conv.To.
        /// </summary>
        public static List<Dictionary<object, object>> QueryTHEventExchInfo(Dictionary<object, object> hashtable)
        {
            return Conv.To<List<Dictionary<object, object>>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.QueryTHEventExchInfo(Conv.To<Dictionary<object, object>>(hashtable))));
        }

        /// <summary>
        /// Calls SearchTHEventPointExchRoomLog with the paging settings and returns a DataPage.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.THEventPointExchRoomLog> QueryTHEventPointExchRoomLog(Model.HotelService.THEventPointExchRoomLog thEventPointExchRoomLog, Model.RoomModels.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.THEventPointExchRoomLog>>(ServiceInvoker.Call<Model.HotelService.IHEventPointExchRoomLogService, ServerPage<Model.HotelService.THEventPointExchRoomLog>>("HotelService", c => c.SearchTHEventPointExchRoomLog(Conv.To<Model.HotelService.THEventPointExchRoomLog>(thEventPointExchRoomLog), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Calls QunarCheckOut with the relation and the order.
        /// </summary>
        public static string QunarCheckOut(Model.UserService.TUOrderRela uOrderRela, Model.AutoChargingService.TUOrder Order)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.QunarCheckOut(Conv.To<Model.UserService.TUOrderRela>(uOrderRela), Conv.To<Model.AutoChargingService.TUOrder>(Order))));
        }

        /// <summary>
        /// Calls SaveRefundHAccounts.
        /// </summary>
        public static string RefundHAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveRefundHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// All five values go as strings to INaviGationService, and a bool comes back.
        /// </summary>
        public static bool RequestNaviGationSystem(string hotelcode, string roomno, string cardno, string type, string method)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.INaviGationService, bool>("HotelService", c => c.RequestNaviGationSystem(Conv.To<string>(hotelcode), Conv.To<string>(roomno), Conv.To<string>(cardno), Conv.To<string>(type), Conv.To<string>(method))));
        }

        /// <summary>
        /// Calls SaveRichHAccounts with the flag and info strings.
        /// </summary>
        public static string RichHAccounts(Model.HotelService.THAccounts hAccounts, string flag, string info)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveRichHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<string>(flag), Conv.To<string>(info))));
        }

        /// <summary>
        /// Calls the operation named RoolBackCheckOut with the relation code, the order and the
        /// group mark.
        /// </summary>
        public static bool RoolBackCheckOutService(string orderRela, Model.AutoChargingService.TUOrder order, string groupMark)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.RoolBackCheckOut(Conv.To<string>(orderRela), Conv.To<Model.AutoChargingService.TUOrder>(order), Conv.To<string>(groupMark))));
        }

        /// <summary>
        /// Saves a print-history record with its bill links and returns the bool reply.
        /// </summary>
        public static bool SaveBillPrintInfo(Model.HotelService.THPrintHistory hPrintHistory, List<Model.HotelService.THBillRelated> hBillRelatedList)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.SaveBillPrintInfo(Conv.To<Model.HotelService.THPrintHistory>(hPrintHistory), Conv.To<List<Model.HotelService.THBillRelated>>(hBillRelatedList))));
        }

        /// <summary>
        /// Calls SaveDjAccounts on IHAccounts.
        /// </summary>
        public static string SaveDjAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveDjAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// The accounts array becomes a List for SaveFCheckOut.
        /// </summary>
        public static string SaveFCheckOut(Model.HotelService.THAccounts[] hAccountslist, Model.UserService.TUOrderRela fCheckOrderRela)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveFCheckOut(Conv.To<List<Model.HotelService.THAccounts>>(hAccountslist), Conv.To<Model.UserService.TUOrderRela>(fCheckOrderRela))));
        }

        /// <summary>
        /// Sends the relation, order, room and history order to SaveGoInvoic.
        /// </summary>
        public static string SaveGoInvoic(Model.UserService.TUOrderRela uOrderRela, Model.AutoChargingService.TUOrder Order, Model.RoomService.TRRoom Room, Model.UserModels.TUHistoryOrder historyOrder)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveGoInvoic(Conv.To<Model.UserService.TUOrderRela>(uOrderRela), Conv.To<Model.AutoChargingService.TUOrder>(Order), Conv.To<Model.RoomService.TRRoom>(Room), Conv.To<Model.UserModels.TUHistoryOrder>(historyOrder))));
        }

        /// <summary>
        /// Unlike most save calls here, this returns a bool rather than a message string.
        /// </summary>
        public static bool SaveHAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHAccounts, bool>("HotelService", c => c.SaveHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Saves a change-order record and returns the bool reply.
        /// </summary>
        public static bool SaveHChangeOrder(Model.HotelService.THChangeOrder hChangeOrder)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.SaveHChangeOrder(Conv.To<Model.HotelService.THChangeOrder>(hChangeOrder))));
        }

        /// <summary>
        /// Invoice records go through IHInvoiceRecordsService.
        /// </summary>
        public static bool SaveHInvoiceRecords(Model.HotelService.THInvoiceRecords hInvoiceRecords)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHInvoiceRecordsService, bool>("HotelService", c => c.SaveHInvoiceRecords(Conv.To<Model.HotelService.THInvoiceRecords>(hInvoiceRecords))));
        }

        /// <summary>
        /// Saves the shift report for the account filter and returns a string.
        /// </summary>
        public static string SaveHShiftReport(Model.HotelService.THAccounts hAccount)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHShiftService, string>("HotelService", c => c.SaveHShiftReport(Conv.To<Model.HotelService.THAccounts>(hAccount))));
        }

        /// <summary>
        /// Saves a standard and returns the server's string.
        /// </summary>
        public static string SaveHStandard(Model.HotelService.THStandard hStandard)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveHStandard(Conv.To<Model.HotelService.THStandard>(hStandard))));
        }

        /// <summary>
        /// Returns the long the server gives back for the saved unit account.
        /// </summary>
        public static long SaveHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount)
        {
            return Conv.To<long>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, long>("HotelService", c => c.SaveHUnitAccount(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount))));
        }

        /// <summary>
        /// The account array becomes a List, with the relation sent beside it.
        /// </summary>
        public static string SaveInvoicing(Model.HotelService.THAccounts[] hAccountslist, Model.UserService.TUOrderRela uOrderRela)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveInvoicing(Conv.To<List<Model.HotelService.THAccounts>>(hAccountslist), Conv.To<Model.UserService.TUOrderRela>(uOrderRela))));
        }

        /// <summary>
        /// Sends the account array as a List to SaveInvoicingAddAccount.
        /// </summary>
        public static string SaveInvoicingAddAccount(Model.HotelService.THAccounts[] hAccountslist)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveInvoicingAddAccount(Conv.To<List<Model.HotelService.THAccounts>>(hAccountslist))));
        }

        /// <summary>
        /// Sends one account plus a List of accounts to SaveMergeAcc.
        /// </summary>
        public static string SaveMergeAcc(Model.HotelService.THAccounts hAccounts, Model.HotelService.THAccounts[] hAccountsList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveMergeAcc(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<List<Model.HotelService.THAccounts>>(hAccountsList))));
        }

        /// <summary>
        /// The ObservableCollection is converted to a List for SaveMinibarHAccounts.
        /// </summary>
        public static string SaveMinibarHAccounts(ObservableCollection<Model.HotelService.THAccounts> hAccounts)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveMinibarHAccounts(Conv.To<List<Model.HotelService.THAccounts>>(hAccounts))));
        }

        /// <summary>
        /// Sends only the order number.
        /// </summary>
        public static string SaveNoShowAliCreditOrder(string orderNo)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveNoShowAliCreditOrder(Conv.To<string>(orderNo))));
        }

        /// <summary>
        /// Sends the order and the standard type, and returns the bool reply.
        /// </summary>
        public static bool SaveOrderProperty(Model.AutoChargingService.TUOrder order, string standardType)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.SaveOrderProperty(Conv.To<Model.AutoChargingService.TUOrder>(order), Conv.To<string>(standardType))));
        }

        /// <summary>
        /// Calls SaveOut on ISaveOutService with the relation, order, room and history order.
        /// </summary>
        public static string SaveOut(Model.UserService.TUOrderRela uOrderRela, Model.AutoChargingService.TUOrder Order, Model.RoomService.TRRoom Room, Model.UserModels.TUHistoryOrder historyOrder)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.ISaveOutService, string>("HotelService", c => c.SaveOut(Conv.To<Model.UserService.TUOrderRela>(uOrderRela), Conv.To<Model.AutoChargingService.TUOrder>(Order), Conv.To<Model.RoomService.TRRoom>(Room), Conv.To<Model.UserModels.TUHistoryOrder>(historyOrder))));
        }

        /// <summary>
        /// Sends two account arrays, each as a List, together with the relation.
        /// </summary>
        public static string SavePartialAccounts(Model.HotelService.THAccounts[] checkOutAccountsList, Model.HotelService.THAccounts[] transferAccountsList, Model.UserService.TUOrderRela uOrderRela)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SavePartialAccounts(Conv.To<List<Model.HotelService.THAccounts>>(checkOutAccountsList), Conv.To<List<Model.HotelService.THAccounts>>(transferAccountsList), Conv.To<Model.UserService.TUOrderRela>(uOrderRela))));
        }

        /// <summary>
        /// Sends one account plus the split accounts as a List.
        /// </summary>
        public static string SaveSplitAcc(Model.HotelService.THAccounts hAccounts, Model.HotelService.THAccounts[] splitAccountsList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveSplitAcc(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<List<Model.HotelService.THAccounts>>(splitAccountsList))));
        }

        /// <summary>
        /// Saves one exchange-room log entry and returns a string.
        /// </summary>
        public static string SaveTHEventPointExchRoomLog(Model.HotelService.THEventPointExchRoomLog THEventPointExchRoomLog)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHEventPointExchRoomLogService, string>("HotelService", c => c.SaveTHEventPointExchRoomLog(Conv.To<Model.HotelService.THEventPointExchRoomLog>(THEventPointExchRoomLog))));
        }

        /// <summary>
        /// Accounts and breakfast vouchers both arrive as arrays and go as Lists, with the flag and
        /// the order number.
        /// </summary>
        public static string SaveTemporary(Model.HotelService.THAccounts[] hAccountslist, string flag, string orderNo, Model.HotelService.TUBreakfastVoucher[] tuBreakFast)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveTemporary(Conv.To<List<Model.HotelService.THAccounts>>(hAccountslist), Conv.To<string>(flag), Conv.To<string>(orderNo), Conv.To<List<Model.HotelService.TUBreakfastVoucher>>(tuBreakFast))));
        }

        /// <summary>
        /// Works like SaveTemporary, but the vouchers are already a List and a parking record goes
        /// along.
        /// </summary>
        public static string SaveTemporaryByAddParkingRecord(Model.HotelService.THAccounts[] hAccountslist, string flag, string orderNo, List<Model.HotelService.TUBreakfastVoucher> tuBreakFast, Model.UserService.TUParkingManagement pm)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveTemporaryByAddParkingRecord(Conv.To<List<Model.HotelService.THAccounts>>(hAccountslist), Conv.To<string>(flag), Conv.To<string>(orderNo), Conv.To<List<Model.HotelService.TUBreakfastVoucher>>(tuBreakFast), Conv.To<Model.UserService.TUParkingManagement>(pm))));
        }

        /// <summary>
        /// Takes no arguments and returns the TUOrderRela from SaveTemporaryOrder.
        /// </summary>
        public static Model.UserService.TUOrderRela SaveTemporaryOrder()
        {
            return Conv.To<Model.UserService.TUOrderRela>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.UserService.TUOrderRela>("HotelService", c => c.SaveTemporaryOrder()));
        }

        /// <summary>
        /// Sends the accounts array as a List plus the order, and returns the bool reply.
        /// </summary>
        public static bool SaveTransferAccounts(Model.HotelService.THAccounts[] hAccountsList, Model.AutoChargingService.TUOrder uOrder)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.SaveTransferAccounts(Conv.To<List<Model.HotelService.THAccounts>>(hAccountsList), Conv.To<Model.AutoChargingService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// Sends only the order number.
        /// </summary>
        public static string SaveUndoCharge(string orderNo)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SaveUndoCharge(Conv.To<string>(orderNo))));
        }

        /// <summary>
        /// Sends the unit accounts as a List and an int flag.
        /// </summary>
        public static string SaveUnitAccountSet(Model.HotelService.THUnitAccount[] hAccounts, int flag)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, string>("HotelService", c => c.SaveUnitAccountSet(Conv.To<List<Model.HotelService.THUnitAccount>>(hAccounts), Conv.To<int>(flag))));
        }

        /// <summary>
        /// Calls SaveYjAccounts on IHAccounts.
        /// </summary>
        public static string SaveYjAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.SaveYjAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Returns raw bytes for the named table, object id and attribute.
        /// </summary>
        public static byte[] SearchBlobFile(string tableName, long objectId, string attribute)
        {
            return Conv.To<byte[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, byte[]>("HotelService", c => c.SearchBlobFile(Conv.To<string>(tableName), Conv.To<long>(objectId), Conv.To<string>(attribute))));
        }

        /// <summary>
        /// Always sends a null PageUtil, so the server gets no paging settings.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.THAccountBook> SearchHAccountBook(Model.HotelService.THAccountBook hMessage)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.THAccountBook>>(ServiceInvoker.Call<Model.HotelService.IHAccountBookService, ServerPage<Model.HotelService.THAccountBook>>("HotelService", c => c.SearchHAccountBook(Conv.To<Model.HotelService.THAccountBook>(hMessage), default(Model.RoomModels.PageUtil))));
        }

        /// <summary>
        /// Returns typed THAccounts rows rather than dictionaries.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THAccounts> SearchHAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THAccounts>>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Model.HotelService.THAccounts>>("HotelService", c => c.SearchHAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// The reply's dictionary rows and balance are mapped into a BalanceMode of Accounts.
        /// </summary>
        public static Model.HotelService.BalanceMode<Model.HotelModels.Accounts> SearchHAccountsAndBalance(Model.HotelService.THAccounts hAccounts, string maleCode)
        {
            return Conv.To<Model.HotelService.BalanceMode<Model.HotelModels.Accounts>>(ServiceInvoker.Call<Model.HotelService.IHAccounts, ServerBalance<Dictionary<object, object>>>("HotelService", c => c.SearchHAccountsAndBalance(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Dictionary rows mapped to Accounts.
        /// </summary>
        public static ObservableCollection<Model.HotelModels.Accounts> SearchHAccountsByNo(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<ObservableCollection<Model.HotelModels.Accounts>>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Dictionary<object, object>>>("HotelService", c => c.SearchHAccountsByNo(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// The UserService page settings are converted to the RoomModels PageUtil the server takes.
        /// </summary>
        public static Model.HotelService.Page<Model.HotelModels.Accounts> SearchHAccountsPageForCustomerAcc(Model.HotelService.THAccounts hAccounts, Model.UserService.PageUtil pageUtil)
        {
            var page = ServiceInvoker.Call<Model.HotelService.IHAccounts, ServerPage<Dictionary<object, object>>>("HotelService", c => c.SearchHAccountsPageForCustomerAcc(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<Model.RoomModels.PageUtil>(pageUtil)));
            // page?. turns a null reply into null for both parts, and a Page object is always
            // returned; the reply's PageUtil is converted back to the UserService type as
            // PageUtilAcc.
            return new Model.HotelService.Page<Model.HotelModels.Accounts> { List = Conv.To<ObservableCollection<Model.HotelModels.Accounts>>(page?.List), PageUtilAcc = Conv.To<Model.UserService.PageUtil>(page?.PageUtil) };
        }

        /// <summary>
        /// Each business row is wrapped as an HBusinessReports with TuBusiness set.
        /// </summary>
        public static ObservableCollection<Model.HotelModels.HBusinessReports> SearchHBusiness(Model.HotelService.THBusiness hBusiness)
        {
            var list = ServiceInvoker.Call<Model.HotelService.IHBusinessService, List<Model.HotelService.THBusiness>>("HotelService", c => c.SearchHBusiness(Conv.To<Model.HotelService.THBusiness>(hBusiness)));
            // A null reply becomes an empty collection rather than null.
            return new ObservableCollection<Model.HotelModels.HBusinessReports>((list ?? new List<Model.HotelService.THBusiness>()).ConvertAll(b => new Model.HotelModels.HBusinessReports { TuBusiness = b }));
        }

        /// <summary>
        /// Business remark rows through IHBusinessRemarkService.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THBusinessRemark> SearchHBusinessRemark(Model.HotelService.THBusinessRemark hBusinessRemark)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THBusinessRemark>>(ServiceInvoker.Call<Model.HotelService.IHBusinessRemarkService, List<Model.HotelService.THBusinessRemark>>("HotelService", c => c.SearchHBusinessRemark(Conv.To<Model.HotelService.THBusinessRemark>(hBusinessRemark))));
        }

        /// <summary>
        /// Change orders, one page at a time.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.THChangeOrder> SearchHChangeOrder(Model.HotelService.THChangeOrder hChangeOrder, Model.RoomModels.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.THChangeOrder>>(ServiceInvoker.Call<Model.HotelService.IHotelService, ServerPage<Model.HotelService.THChangeOrder>>("HotelService", c => c.SearchHChangeOrder(Conv.To<Model.HotelService.THChangeOrder>(hChangeOrder), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Check-in analysis by guest, through its own contract.
        /// </summary>
        public static List<Model.HotelService.THCheckinAnalysisByGuest> SearchHCheckinAnalysisByGuest(Model.HotelService.THCheckinAnalysisByGuest analysis)
        {
            return Conv.To<List<Model.HotelService.THCheckinAnalysisByGuest>>(ServiceInvoker.Call<Model.HotelService.IHCheckinAnalysisByGuestService, List<Model.HotelService.THCheckinAnalysisByGuest>>("HotelService", c => c.SearchHCheckinAnalysisByGuest(Conv.To<Model.HotelService.THCheckinAnalysisByGuest>(analysis))));
        }

        /// <summary>
        /// Check-in analysis by room type, through its own contract.
        /// </summary>
        public static List<Model.HotelService.THCheckinAnalysisByRoomtype> SearchHCheckinAnalysisByRoomtype(Model.HotelService.THCheckinAnalysisByRoomtype analysis)
        {
            return Conv.To<List<Model.HotelService.THCheckinAnalysisByRoomtype>>(ServiceInvoker.Call<Model.HotelService.IHCheckinAnalysisByRoomtypeService, List<Model.HotelService.THCheckinAnalysisByRoomtype>>("HotelService", c => c.SearchHCheckinAnalysisByRoomtype(Conv.To<Model.HotelService.THCheckinAnalysisByRoomtype>(analysis))));
        }

        /// <summary>
        /// Hotels matching the filter, as a List.
        /// </summary>
        public static List<Model.HotelService.THHotel> SearchHHotel(Model.HotelService.THHotel hHotel)
        {
            return Conv.To<List<Model.HotelService.THHotel>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THHotel>>("HotelService", c => c.SearchHHotel(Conv.To<Model.HotelService.THHotel>(hHotel))));
        }

        /// <summary>
        /// Calls the same SearchHHotel operation as SearchHHotel, but returns an
        /// ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THHotel> SearchHHotelList(Model.HotelService.THHotel hHotel)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THHotel>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THHotel>>("HotelService", c => c.SearchHHotel(Conv.To<Model.HotelService.THHotel>(hHotel))));
        }

        /// <summary>
        /// A ref parameter cannot be used inside a lambda, so its value is copied into the local
        /// pageUtilWire, which the lambda passes by ref.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THHotel> SearchHHotelPage(Model.HotelService.THHotel hHotel, ref Model.RoomModels.PageUtil pageUtil)
        {
            Model.RoomModels.PageUtil pageUtilWire = Conv.To<Model.RoomModels.PageUtil>(pageUtil);
            var result = ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THHotel>>("HotelService", c => c.SearchHHotelPage(Conv.To<Model.HotelService.THHotel>(hHotel), ref pageUtilWire));
            // After the call, the caller's variable is replaced with the converted pageUtilWire.
            pageUtil = Conv.To<Model.RoomModels.PageUtil>(pageUtilWire);
            return Conv.To<ObservableCollection<Model.HotelService.THHotel>>(result);
        }

        /// <summary>
        /// pageUtil defaults to null.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.THInvoiceRecords> SearchHInvoiceRecords(Model.HotelService.THInvoiceRecords thInvoiceRecords, Model.RoomModels.PageUtil pageUtil = null)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.THInvoiceRecords>>(ServiceInvoker.Call<Model.HotelService.IHInvoiceRecordsService, ServerPage<Model.HotelService.THInvoiceRecords>>("HotelService", c => c.SearchHInvoiceRecords(Conv.To<Model.HotelService.THInvoiceRecords>(thInvoiceRecords), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Links through IHLinkService.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<Model.HotelService.THLink> SearchHLink(Model.HotelService.THLink hLink)
        {
            return Conv.To<System.Collections.ObjectModel.ObservableCollection<Model.HotelService.THLink>>(ServiceInvoker.Call<Model.HotelService.IHLinkService, List<Model.HotelService.THLink>>("HotelService", c => c.SearchHLink(Conv.To<Model.HotelService.THLink>(hLink))));
        }

        /// <summary>
        /// Settlement rows matching the filter.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THSettlement> SearchHSettlement(Model.HotelService.THSettlement hSettlement)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THSettlement>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THSettlement>>("HotelService", c => c.SearchHSettlement(Conv.To<Model.HotelService.THSettlement>(hSettlement))));
        }

        /// <summary>
        /// Calls the paged SearchHShift with a null PageUtil and keeps only the page's List; a null
        /// page hands null to Conv.To.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THShift> SearchHShift(Model.HotelService.THShift hShift)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THShift>>(ServiceInvoker.Call<Model.HotelService.IHShiftService, ServerPage<Model.HotelService.THShift>>("HotelService", c => c.SearchHShift(Conv.To<Model.HotelService.THShift>(hShift), default(Model.RoomModels.PageUtil)))?.List);
        }

        /// <summary>
        /// Returns the shift number string.
        /// </summary>
        public static string SearchHShiftNo()
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SearchHShiftNo()));
        }

        /// <summary>
        /// Returns the single shift matching the filter.
        /// </summary>
        public static Model.HotelService.THShift SearchHShiftObject(Model.HotelService.THShift hShift)
        {
            return Conv.To<Model.HotelService.THShift>(ServiceInvoker.Call<Model.HotelService.IHotelService, Model.HotelService.THShift>("HotelService", c => c.SearchHShiftObject(Conv.To<Model.HotelService.THShift>(hShift))));
        }

        /// <summary>
        /// Calls the same server operation as SearchHShift, but passes the paging settings and
        /// keeps the whole page.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.THShift> SearchHShiftPage(Model.HotelService.THShift hShift, Model.RoomModels.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.THShift>>(ServiceInvoker.Call<Model.HotelService.IHShiftService, ServerPage<Model.HotelService.THShift>>("HotelService", c => c.SearchHShift(Conv.To<Model.HotelService.THShift>(hShift), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Returns the shift report for the account filter as a THShift.
        /// </summary>
        public static Model.HotelService.THShift SearchHShiftReport(Model.HotelService.THAccounts hAccount)
        {
            return Conv.To<Model.HotelService.THShift>(ServiceInvoker.Call<Model.HotelService.IHShiftService, Model.HotelService.THShift>("HotelService", c => c.SearchHShiftReport(Conv.To<Model.HotelService.THAccounts>(hAccount))));
        }

        /// <summary>
        /// Standards matching the filter.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THStandard> SearchHStandard(Model.HotelService.THStandard hStandard)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THStandard>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THStandard>>("HotelService", c => c.SearchHStandard(Conv.To<Model.HotelService.THStandard>(hStandard))));
        }

        /// <summary>
        /// Returns the constants as an ObservableCollection; LS_SearchHSysConstant gives the List
        /// form.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THSysConstant> SearchHSysConstant(Model.HotelService.THSysConstant hSysConstant)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THSysConstant>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THSysConstant>>("HotelService", c => c.SearchHSysConstant(Conv.To<Model.HotelService.THSysConstant>(hSysConstant))));
        }

        /// <summary>
        /// Unit accounts through SearchHUnitAccount.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THUnitAccount> SearchHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THUnitAccount>>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, List<Model.HotelService.THUnitAccount>>("HotelService", c => c.SearchHUnitAccount(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount))));
        }

        /// <summary>
        /// The UserService page settings are converted to the RoomModels PageUtil for the call.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.THUnitAccount> SearchHUnitAccountByNamePage(Model.HotelService.THUnitAccount hUnitAccount, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.THUnitAccount>>(ServiceInvoker.Call<Model.HotelService.IHotelService, ServerPage<Model.HotelService.THUnitAccount>>("HotelService", c => c.SearchHUnitAccountByNamePage(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>The name of the first user that matches (null when none does).</summary>
        public static string SearchHUser(Model.HotelService.THUser hUser)
        {
            // hUser is passed without Conv.To, and only _name of the first row is read.
            var users = ServiceInvoker.Call<Model.HotelService.IUserService, List<Model.HotelService.THUser>>("HotelService", c => c.SearchHUser(hUser));
            return users != null && users.Count > 0 ? users[0]._name : null;
        }

        /// <summary>
        /// Sends the link code and the session id.
        /// </summary>
        public static ObservableCollection<Model.HotelService.THHotel> SearchHotelsWidthLinkCode(string linkCode, string sessionId)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THHotel>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.THHotel>>("HotelService", c => c.SearchHotelsWidthLinkCode(Conv.To<string>(linkCode), Conv.To<string>(sessionId))));
        }

        /// <summary>
        /// Uses the same page-type conversion as SearchHUnitAccountByNamePage.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.THUnitAccount> SearchMediAccountByMediNamePage(Model.HotelService.THUnitAccount hUnitAccount, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.THUnitAccount>>(ServiceInvoker.Call<Model.HotelService.IHotelService, ServerPage<Model.HotelService.THUnitAccount>>("HotelService", c => c.SearchMediAccountByMediNamePage(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Dictionary rows mapped to RefundAccounts, whereas QueryConRoomTHAccounts wraps typed
        /// rows.
        /// </summary>
        public static ObservableCollection<Model.HotelService.RefundAccounts> SearchRefundAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<ObservableCollection<Model.HotelService.RefundAccounts>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SearchRefundAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Event rows matching the filter.
        /// </summary>
        public static List<Model.HotelService.THEventMain> SearchTHEventMain(Model.HotelService.THEventMain thEventMain)
        {
            return Conv.To<List<Model.HotelService.THEventMain>>(ServiceInvoker.Call<Model.HotelService.IHEventMainService, List<Model.HotelService.THEventMain>>("HotelService", c => c.SearchTHEventMain(Conv.To<Model.HotelService.THEventMain>(thEventMain))));
        }

        /// <summary>
        /// As in SearchHHotelPage, the ref value travels through a local the lambda can capture and
        /// is copied back afterwards.
        /// </summary>
        public static List<Model.HotelService.THEventMain> SearchTHEventMainByRoomPricePage(Model.HotelService.THEventMain thEventMain, ref Model.RoomModels.PageUtil pageUtil)
        {
            Model.RoomModels.PageUtil pageUtilWire = Conv.To<Model.RoomModels.PageUtil>(pageUtil);
            var result = ServiceInvoker.Call<Model.HotelService.IHEventMainService, List<Model.HotelService.THEventMain>>("HotelService", c => c.SearchTHEventMainByRoomPricePage(Conv.To<Model.HotelService.THEventMain>(thEventMain), ref pageUtilWire));
            pageUtil = Conv.To<Model.RoomModels.PageUtil>(pageUtilWire);
            return Conv.To<List<Model.HotelService.THEventMain>>(result);
        }

        /// <summary>
        /// Overload for the UserService page type. It converts to RoomModels.PageUtil and calls the
        /// overload above, which is chosen because pageUtilWire has that type, so there is no
        /// recursion. It then converts the updated value back.
        /// </summary>
        public static List<Model.HotelService.THEventMain> SearchTHEventMainByRoomPricePage(Model.HotelService.THEventMain thEventMain, ref Model.UserService.PageUtil pageUtil)
        {
            Model.RoomModels.PageUtil pageUtilWire = Conv.To<Model.RoomModels.PageUtil>(pageUtil);
            var result = SearchTHEventMainByRoomPricePage(thEventMain, ref pageUtilWire);
            pageUtil = Conv.To<Model.UserService.PageUtil>(pageUtilWire);
            return result;
        }

        /// <summary>
        /// Events filtered by room type.
        /// </summary>
        public static List<Model.HotelService.THEventMain> SearchTHEventMainList(Model.HotelService.THEventMainByRoomType thEventByRoomType)
        {
            return Conv.To<List<Model.HotelService.THEventMain>>(ServiceInvoker.Call<Model.HotelService.IHEventMainService, List<Model.HotelService.THEventMain>>("HotelService", c => c.SearchTHEventMainList(Conv.To<Model.HotelService.THEventMainByRoomType>(thEventByRoomType))));
        }

        /// <summary>
        /// A null reply throws from Select, and a row without a year key throws
        /// KeyNotFoundException. A null year becomes an empty string through Convert.ToString.
        /// </summary>
        public static ObservableCollection<string> SelectAllYear()
        {
            // Each row the server returns is {year}: the list is the rows' years.
            return new ObservableCollection<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SelectAllYear()).Select(r => Convert.ToString(r["year"])));
        }

        /// <summary>
        /// The List reply is converted to an array.
        /// </summary>
        public static Model.HotelService.CommChildReport[] SelectChannelDetail(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<Model.HotelService.CommChildReport[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.CommChildReport>>("HotelService", c => c.SelectChannelDetail(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Dictionary rows mapped to a CheckinChannelResult array.
        /// </summary>
        public static Model.HotelService.CheckinChannelResult[] SelectCheckinAnalysisByChannel(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<Model.HotelService.CheckinChannelResult[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SelectCheckinAnalysisByChannel(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Report parameters go in and a CommChildReport array comes out.
        /// </summary>
        public static Model.HotelService.CommChildReport[] SelectCommChildReport(Model.HotelService.ReportInPutPar rip)
        {
            return Conv.To<Model.HotelService.CommChildReport[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.CommChildReport>>("HotelService", c => c.SelectCommChildReport(Conv.To<Model.HotelService.ReportInPutPar>(rip))));
        }

        /// <summary>
        /// Balance rows as Accounts through IHAccounts.
        /// </summary>
        public static ObservableCollection<Model.HotelModels.Accounts> SelectHAccountsYuee(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<ObservableCollection<Model.HotelModels.Accounts>>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Dictionary<object, object>>>("HotelService", c => c.SelectHAccountsYuee(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Rows stay as untyped dictionaries, returned as an array.
        /// </summary>
        public static Dictionary<object, object>[] SelectInvoicedDetailAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<Dictionary<object, object>[]>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Dictionary<object, object>>>("HotelService", c => c.SelectInvoicedDetailAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Summary counterpart of the detail query, with the same shapes.
        /// </summary>
        public static Dictionary<object, object>[] SelectInvoicedSummaryAccounts(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<Dictionary<object, object>[]>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Dictionary<object, object>>>("HotelService", c => c.SelectInvoicedSummaryAccounts(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// Report parameters go in and a UnitBillSummary array comes out.
        /// </summary>
        public static Model.HotelService.UnitBillSummary[] SelectMediBillSummary(Model.HotelService.ReportInPutPar rip)
        {
            return Conv.To<Model.HotelService.UnitBillSummary[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.UnitBillSummary>>("HotelService", c => c.SelectMediBillSummary(Conv.To<Model.HotelService.ReportInPutPar>(rip))));
        }

        /// <summary>
        /// Report parameters go in and a UnitConsumeSummary array comes out.
        /// </summary>
        public static Model.HotelService.UnitConsumeSummary[] SelectMediConsumeSummary(Model.HotelService.ReportInPutPar rip)
        {
            return Conv.To<Model.HotelService.UnitConsumeSummary[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.UnitConsumeSummary>>("HotelService", c => c.SelectMediConsumeSummary(Conv.To<Model.HotelService.ReportInPutPar>(rip))));
        }

        /// <summary>
        /// Detail rows stay as dictionaries, returned as an array.
        /// </summary>
        public static Dictionary<object, object>[] SelectMediFeatDetailReport(Model.HotelService.ReportInPutPar reportInPutPar)
        {
            return Conv.To<Dictionary<object, object>[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SelectMediFeatDetailReport(Conv.To<Model.HotelService.ReportInPutPar>(reportInPutPar))));
        }

        /// <summary>
        /// Summary rows stay as dictionaries, returned as an array.
        /// </summary>
        public static Dictionary<object, object>[] SelectMediFeatSummaryReport(Model.HotelService.ReportInPutPar reportInPutPar)
        {
            return Conv.To<Dictionary<object, object>[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SelectMediFeatSummaryReport(Conv.To<Model.HotelService.ReportInPutPar>(reportInPutPar))));
        }

        /// <summary>
        /// Goes through IHSettlementService.
        /// </summary>
        public static List<Model.HotelService.MemberSettlementMonthReport> SelectMemberSettlementMonthReport(Model.HotelService.ReportInPutPar rip)
        {
            return Conv.To<List<Model.HotelService.MemberSettlementMonthReport>>(ServiceInvoker.Call<Model.HotelService.IHSettlementService, List<Model.HotelService.MemberSettlementMonthReport>>("HotelService", c => c.SelectMemberSettlementMonthReport(Conv.To<Model.HotelService.ReportInPutPar>(rip))));
        }

        /// <summary>
        /// The server returns only the name, which is wrapped as a one-row array under the key
        /// standard_name. The array therefore always has one row, even when the name is null.
        /// </summary>
        public static Dictionary<object, object>[] SelectNameByCode(Model.HotelService.THStandard hStandard)
        {
            string name = ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SelectNameByCode(Conv.To<Model.HotelService.THStandard>(hStandard)));
            return new[] { new Dictionary<object, object> { { "standard_name", name } } };
        }

        /// <summary>
        /// Dictionary rows returned as an array.
        /// </summary>
        public static Dictionary<object, object>[] SelectReceptionistRoomAndTeam(Model.HotelService.ReportInPutPar reportInPutPar)
        {
            return Conv.To<Dictionary<object, object>[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SelectReceptionistRoomAndTeam(Conv.To<Model.HotelService.ReportInPutPar>(reportInPutPar))));
        }

        /// <summary>
        /// Dictionary rows mapped to a ReceptionistResult array.
        /// </summary>
        public static Model.HotelService.ReceptionistResult[] SelectReceptionistTotal(Model.HotelService.ReportInPutPar reportInPutPar)
        {
            return Conv.To<Model.HotelService.ReceptionistResult[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SelectReceptionistTotal(Conv.To<Model.HotelService.ReportInPutPar>(reportInPutPar))));
        }

        /// <summary>
        /// Returns a typed RedHaccounts list.
        /// </summary>
        public static List<Model.HotelService.RedHaccounts> SelectRedHaccounts(Model.HotelService.THAccounts acc)
        {
            return Conv.To<List<Model.HotelService.RedHaccounts>>(ServiceInvoker.Call<Model.HotelService.IHAccounts, List<Model.HotelService.RedHaccounts>>("HotelService", c => c.SelectRedHaccounts(Conv.To<Model.HotelService.THAccounts>(acc))));
        }

        /// <summary>
        /// Goes through IHotelService, unlike SelectHAccountsYuee, which uses IHAccounts.
        /// </summary>
        public static ObservableCollection<Model.HotelModels.Accounts> SelectTHAccountsSingleYuee(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<ObservableCollection<Model.HotelModels.Accounts>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SelectTHAccountsSingleYuee(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// A dictionary filter goes in and a CommChildReport list comes out.
        /// </summary>
        public static List<Model.HotelService.CommChildReport> SelectTHUnitAndMediYSKAcc(Dictionary<object, object> table)
        {
            return Conv.To<List<Model.HotelService.CommChildReport>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.CommChildReport>>("HotelService", c => c.SelectTHUnitAndMediYSKAcc(Conv.To<Dictionary<object, object>>(table))));
        }

        /// <summary>
        /// The List reply is converted to an array.
        /// </summary>
        public static Model.HotelService.CommChildReport[] SelectTodayYLChildOrder(Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<Model.HotelService.CommChildReport[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.CommChildReport>>("HotelService", c => c.SelectTodayYLChildOrder(Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// The rows go through AClearingModel.FromRows to build the collection.
        /// </summary>
        public static ObservableCollection<CustomerManagement.Bussiness.AClearingModel> SelectUnitAccount(Model.HotelService.THUnitAccount hUnitAccount)
        {
            return CustomerManagement.Bussiness.AClearingModel.FromRows(Conv.To<List<Dictionary<object, object>>>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, List<Dictionary<object, object>>>("HotelService", c => c.SelectUnitAccount(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount)))));
        }

        /// <summary>
        /// The page is first converted to a DataPage of dictionaries, and FromRows then builds the
        /// AClearingModel page from it.
        /// </summary>
        public static Model.UserModels.DataPage<CustomerManagement.Bussiness.AClearingModel> SelectUnitAccountPage(Model.HotelService.THUnitAccount hUnitAccount, Model.RoomModels.PageUtil pageUtil)
        {
            return CustomerManagement.Bussiness.AClearingModel.FromRows(Conv.To<Model.UserModels.DataPage<Dictionary<object, object>>>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, ServerPage<Dictionary<object, object>>>("HotelService", c => c.SelectUnitAccountPage(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount), Conv.To<Model.RoomModels.PageUtil>(pageUtil)))));
        }

        /// <summary>
        /// Report parameters go in and a UnitConsumeSummary array comes out.
        /// </summary>
        public static Model.HotelService.UnitConsumeSummary[] SelectUnitConsumeSummary(Model.HotelService.ReportInPutPar rip)
        {
            return Conv.To<Model.HotelService.UnitConsumeSummary[]>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Model.HotelService.UnitConsumeSummary>>("HotelService", c => c.SelectUnitConsumeSummary(Conv.To<Model.HotelService.ReportInPutPar>(rip))));
        }

        /// <summary>
        /// Calls setApiLockMobileSystem, which starts with a lowercase s.
        /// </summary>
        public static string SetLockMSystem(Model.HotelService.LockMobileSystem apt)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.setApiLockMobileSystem(Conv.To<Model.HotelService.LockMobileSystem>(apt))));
        }

        /// <summary>
        /// Calls SetApiXiezhuSystem.
        /// </summary>
        public static string SetXiezhuSystem(Model.HotelService.XiezhuSystem XZSystem)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.SetApiXiezhuSystem(Conv.To<Model.HotelService.XiezhuSystem>(XZSystem))));
        }

        /// <summary>
        /// Writes through IHotelService, while Getconfig reads through IPoliceService.
        /// </summary>
        public static bool Setconfig(string policetype, string hotelcode, Model.HotelService.ApiPoliceType apipoliceconfig)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.Setconfig(Conv.To<string>(policetype), Conv.To<string>(hotelcode), Conv.To<Model.HotelService.ApiPoliceType>(apipoliceconfig))));
        }

        /// <summary>
        /// Calls the operation spelled ThridGuestSystemType.
        /// </summary>
        public static string ThirdGuestSystemType(Model.HotelService.GuestSystem GuestSystem)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.ThridGuestSystemType(Conv.To<Model.HotelService.GuestSystem>(GuestSystem))));
        }

        /// <summary>
        /// Calls ThirdIpadSystemType.
        /// </summary>
        public static string ThirdIpadSystemType(Model.HotelService.IpadSystem ipadSystem)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.ThirdIpadSystemType(Conv.To<Model.HotelService.IpadSystem>(ipadSystem))));
        }

        /// <summary>
        /// Calls the operation spelled ThridNaviGationSystemType on INaviGationService.
        /// </summary>
        public static string ThirdNaviGationSystemType(Model.HotelService.NaviGationSystem navigationsystem)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.INaviGationService, string>("HotelService", c => c.ThridNaviGationSystemType(Conv.To<Model.HotelService.NaviGationSystem>(navigationsystem))));
        }

        /// <summary>
        /// Calls ThirditvSystemType.
        /// </summary>
        public static string ThirditvSystemType(Model.HotelService.ItvSystem itvSystem)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.ThirditvSystemType(Conv.To<Model.HotelService.ItvSystem>(itvSystem))));
        }

        /// <summary>
        /// Sends the unit account, the scanned auth code and the nullable amount to IHAccounts.
        /// </summary>
        public static string UnitAliF2FCollection(Model.HotelService.THUnitAccount hUnitAccounts, string authCode, decimal? amount)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.UnitAliF2FCollection(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccounts), Conv.To<string>(authCode), Conv.To<decimal?>(amount))));
        }

        /// <summary>
        /// WeChat counterpart of UnitAliF2FCollection, with the same arguments.
        /// </summary>
        public static string UnitWeChatMicroPayCollection(Model.HotelService.THUnitAccount hAccounts, string authCode, decimal? amount)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHAccounts, string>("HotelService", c => c.UnitWeChatMicroPayCollection(Conv.To<Model.HotelService.THUnitAccount>(hAccounts), Conv.To<string>(authCode), Conv.To<decimal?>(amount))));
        }

        /// <summary>
        /// Goes through IBankAccountService with the bank account and a TWUnitAccount.
        /// </summary>
        public static bool UpdateHBankAccount(Model.HotelService.THBankAccount hBankAccount, Model.ViewModel.TWUnitAccount wUnitAccount)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IBankAccountService, bool>("HotelService", c => c.UpdateHBankAccount(Conv.To<Model.HotelService.THBankAccount>(hBankAccount), Conv.To<Model.ViewModel.TWUnitAccount>(wUnitAccount))));
        }

        /// <summary>
        /// Updates a standard and returns the server's string.
        /// </summary>
        public static string UpdateHStandard(Model.HotelService.THStandard hStandard)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.UpdateHStandard(Conv.To<Model.HotelService.THStandard>(hStandard))));
        }

        /// <summary>
        /// Sends the config array as a List and returns the bool reply.
        /// </summary>
        public static bool UpdateHSysConfig(Model.HotelService.THSysConfig[] hSysConfigs)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.HotelService.IHotelService, bool>("HotelService", c => c.UpdateHSysConfig(Conv.To<List<Model.HotelService.THSysConfig>>(hSysConfigs))));
        }

        /// <summary>
        /// One operation covers both update and add for a settlement.
        /// </summary>
        public static string UpdateorAddHSettlement(Model.HotelService.THSettlement hSettlement)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.UpdateorAddHSettlement(Conv.To<Model.HotelService.THSettlement>(hSettlement))));
        }

        /// <summary>
        /// One operation covers both update and add for a unit account.
        /// </summary>
        public static string UpdateorAddHUnitAccount(Model.HotelService.THUnitAccount hUnitAccount)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHUnitAccountService, string>("HotelService", c => c.UpdateorAddHUnitAccount(Conv.To<Model.HotelService.THUnitAccount>(hUnitAccount))));
        }

        /// <summary>
        /// Same shape as AliF2FCollection, sent to WeChatMicroPayCollection.
        /// </summary>
        public static string WeChatMicroPayCollection(Model.HotelService.THAccounts hAccounts, Model.MemberService.TUMember uMember, string authCode, decimal? amount, ref long? id)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.WeChatMicroPayCollection(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<Model.MemberService.TUMember>(uMember), Conv.To<string>(authCode), Conv.To<decimal?>(amount))));
        }

        /// <summary>
        /// Same shape as AliPayRefund: the amount goes as decimal?.
        /// </summary>
        public static string WeChatPayRefund(Model.HotelService.THAccounts hAccounts, decimal amount, string remark, ref long? id)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IHotelService, string>("HotelService", c => c.WeChatPayRefund(Conv.To<Model.HotelService.THAccounts>(hAccounts), Conv.To<decimal?>(amount), Conv.To<string>(remark))));
        }
    }
}
