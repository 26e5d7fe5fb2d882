/*
 * Declares the WCF contract for check-in work. It has an older SaveCheckIn that takes string type
 * codes and returns a string, and newer calls that take a CheckIntype and return a
 * CheckInResponse. Other groups cover room checks, room event logs and credit check-in handling.
 * Channel-specific calls take either entity models or plain string identifiers. Only members
 * marked OperationContract go into the service description, so SaveCheckInOp is callable only
 * through a direct reference to an implementing object.
 */
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Response;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Order;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.ZhongHui;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Common;


namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// With no Name or Namespace set on the attribute, WCF derives the contract name from the
    /// interface name, so renaming this interface changes the contract that clients bind to.
    /// </summary>
    [ServiceContract]
    public interface ICheckInService
    {
        /// <summary>
        /// Takes every check-in input in one call: guest, order, rooms, reservation, team, system
        /// constants, reserved rooms, together list, per-guest check-in rows and the acting THUser.
        /// checkInType and businesstyp are free strings, and the outcome comes back as a plain
        /// string rather than the CheckInResponse used by the newer calls.
        /// </summary>
        [OperationContract]
        string SaveCheckIn(MELREVIO.Server.Models.User.TUGuest tuGuest, MELREVIO.Server.Models.User.TUOrder tuOrder, List<MELREVIO.Server.Models.Room.TRRoom> roomList, string checkInType, MELREVIO.Server.Models.User.TUReserve tuReserve, MELREVIO.Server.Models.User.TUTeam tuTeam, List<THSysConstant> thSysList, 
                        List<MELREVIO.Server.Models.User.TUReserveRoom> reserveRoomList,List<MELREVIO.Server.Models.User.TUTogether> togetherList,List<MELREVIO.Server.Models.User.TUCheckIn> guest,MELREVIO.Server.Models.Hotel.THUser user, string businesstyp);

        /// <summary>
        /// Replaces SaveCheckIn's string type with CheckIntype and returns a structured
        /// CheckInResponse; unlike SaveCheckIn and SaveCheckInNew_Third it takes no operator or
        /// hotel argument.
        /// </summary>
        [OperationContract]
        CheckInResponse SaveCheckInNew(CheckIntype checkInType, MELREVIO.Server.Models.User.TUReserve tuReserve, MELREVIO.Server.Models.User.TUTeam tuTeam,
           List<MELREVIO.Server.Models.User.TUReserveRoom> reserveRoomList,
           List<MELREVIO.Server.Models.User.TUCheckIn> checkin);

        /// <summary>
        /// Same inputs as SaveCheckInNew plus a TUBreakfastVoucher, so a breakfast voucher record
        /// travels in the same call as the check-in itself.
        /// </summary>
        [OperationContract]
        CheckInResponse CheckInNew(CheckIntype checkInType, MELREVIO.Server.Models.User.TUReserve tuReserve, MELREVIO.Server.Models.User.TUTeam tuTeam,
           List<MELREVIO.Server.Models.User.TUReserveRoom> reserveRoomList,
           List<MELREVIO.Server.Models.User.TUCheckIn> checkin, MELREVIO.Server.Models.User.TUBreakfastVoucher tuBreakFast);

        /// <summary>
        /// Has no OperationContract, so WCF leaves it out of the service description and remote
        /// clients cannot call it. It handles one TUCheckIn at a time together with an Impl.Checkin
        /// instance, an order relation and a TUCheckInLog entry, plus the classNo, creater and
        /// qlyCode strings.
        /// </summary>
        void SaveCheckInOp(MELREVIO.Server.Models.User.TUTeam team, MELREVIO.Server.Models.User.TUCheckIn checkIn, MELREVIO.Server.Models.User.TUReserve tuReserve,
            List<MELREVIO.Server.Models.User.TUReserveRoom> reserveRoomList, MELREVIO.Server.Models.User.TUOrderRela orderRela, MELREVIO.Server.Service.User.Impl.Checkin checkInOperate, CheckIntype type,
                                    MELREVIO.Server.Models.User.TUCheckInLog tuCheckInLog, string classNo, string creater, string qlyCode);

        /// <summary>
        /// Checks a batch of CheckInRoomPara entries in one call and answers with a single
        /// VerifyRoomTypeNum for the whole list.
        /// </summary>
        [OperationContract]
        VerifyRoomTypeNum RoomCheck(List<CheckInRoomPara> checkinlist);

        /// <summary>
        /// Shares RoomCheck's parameter and result types, so a client can switch between the two
        /// without changing the data it sends or reads.
        /// </summary>
        [OperationContract]
        VerifyRoomTypeNum IsCheckInRoom(List<CheckInRoomPara> checkinlist);

        /// <summary>
        /// Logs an event against an order and a check-in row, with business type and detail as
        /// strings, and records the acting THUser; it returns only a bool.
        /// </summary>
        [OperationContract]
        bool SaveEventRoomLog(MELREVIO.Server.Models.User.TUOrder tuorder, MELREVIO.Server.Models.User.TUCheckIn tucheckin, string businesstype, string businessdatail, MELREVIO.Server.Models.Hotel.THUser user);

        /// <summary>
        /// Same as SaveEventRoomLog but without the THUser argument, so no acting user travels with
        /// the log request.
        /// </summary>
        [OperationContract]
        bool SaveEventRoomLog2(MELREVIO.Server.Models.User.TUOrder tuorder, MELREVIO.Server.Models.User.TUCheckIn tucheckin, string businesstype, string businessdatail);

        /// <summary>
        /// The guest parameter is named client here but is the same TUGuest type that the other
        /// calls use for guests.
        /// </summary>
        [OperationContract]
        string HandleCreditCheckIn(MELREVIO.Server.Models.User.TUOrder tuOrder,
                       MELREVIO.Server.Models.User.TUReserve tuReserve,
                       MELREVIO.Server.Models.User.TUGuest client);

        [OperationContract]
        string CheckQualification(MELREVIO.Server.Models.User.TUOrder tuOrder, MELREVIO.Server.Models.User.TUGuest client);

        /// <summary>
        /// days is a plain int, so the contract itself puts no bound on it; zero or negative values
        /// reach the implementation unchanged.
        /// </summary>
        [OperationContract]
        string CreditCheckInExtend(MELREVIO.Server.Models.User.TUOrder tuOrder, int days);

        /// <summary>
        /// Identifies the target only by a long tid rather than an order object, so the caller must
        /// already hold that id.
        /// </summary>
        [OperationContract]
        string CreditCheckInCancel(long tid);

        /// <summary>
        /// Takes only a hotel code string named qlyHotelCode and reports back as a string.
        /// </summary>
        [OperationContract]
        string CheckAliOfflineRegistration(string qlyHotelCode);

        /// <summary>
        /// Takes a list of orders that share one reservation and one guest.
        /// </summary>
        [OperationContract]
        string QunarCheckIn(List<MELREVIO.Server.Models.User.TUOrder> tuOrderList, MELREVIO.Server.Models.User.TUReserve tuReserve, MELREVIO.Server.Models.User.TUGuest tuGuest);

        /// <summary>
        /// The Quhuhu-named calls pass every identifier as a string (hotelId, roomId, orderNo), so
        /// no typed model checks these values at the contract level.
        /// </summary>
        [OperationContract]
        string QuhuhuCheckIn(string hotelId, string roomId, string orderNo, string telNo);

        [OperationContract]
        string QuhuhuCheckOut(string hotelId, string roomId, string orderNo);

        /// <summary>
        /// newRoomId comes before roomId in the parameter list, so positional callers must not swap
        /// the new and current room.
        /// </summary>
        [OperationContract]
        string QuhuhuChangeRoom(string hotelId, string newRoomId, string roomId, string orderNo, string orderContent);

        /// <summary>
        /// checkOutTime is a string rather than a DateTime, so its format is not enforced by the
        /// contract.
        /// </summary>
        [OperationContract]
        string QuhuhuExtendCheckOutTime(string hotelId, string roomId, string checkOutTime, string orderNo, string orderContent);

        /// <summary>
        /// The status argument is a typed NewModel.ZhongHui Orderstatus, while the residType
        /// alongside it is a free string.
        /// </summary>
        [OperationContract]
        string ZhongHuiOrderAuditing(List<TUOrder> tuoders, TUReserve tureserve, List<TUReserveRoom> tureserverooms, string residType, MELREVIO.Server.NewModel.ZhongHui.Orderstatus orderstatus);

        /// <summary>
        /// Passes the status as a states string instead of the typed Orderstatus that the auditing
        /// calls use.
        /// </summary>
        [OperationContract]
        string ZhongHuiOrderFlashCheckin(List<TUOrder> tuorders, TUReserve reserve, List<TUReserveRoom> tureserverooms, string states);


        /// <summary>
        /// Same inputs as SaveCheckInNew plus a hotelcode string that names the target hotel
        /// explicitly.
        /// </summary>
        [OperationContract]
        CheckInResponse SaveCheckInNew_Third( CheckIntype checkInType, MELREVIO.Server.Models.User.TUReserve tuReserve, MELREVIO.Server.Models.User.TUTeam tuTeam, List<MELREVIO.Server.Models.User.TUReserveRoom> reserveRoomList,
           List<MELREVIO.Server.Models.User.TUCheckIn> checkinlist, string hotelcode);

        /// <summary>
        /// Has the same parameter names and order as ZhongHuiOrderAuditing; WCF does not allow two
        /// operations with one name in a contract, so the suffix 2 is what keeps them apart.
        /// </summary>
        [OperationContract]
        string ZhongHuiOrderAuditing2(List<TUOrder> tuoders, TUReserve tureserve, List<TUReserveRoom> tureserverooms, string residType, Orderstatus orderstatus);



    }
}
