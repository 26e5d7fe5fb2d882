// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.RoomService
{
    /// <summary>
    /// The Name and Namespace set here, not the C# interface name, form the contract identity that
    /// WCF puts into each operation's action, so the interface can be renamed but these two values
    /// must stay equal to the server's.
    /// </summary>
    [ServiceContract(Name = "IRAnomalyService", Namespace = "http://tempuri.org/")]
    public interface IRAnomalyService
    {
        /// <summary>
        /// With no Name on OperationContract, the method name itself becomes the operation name in
        /// the action, so renaming this method breaks the call; the same holds for every operation
        /// below.
        /// </summary>
        [OperationContract]
        long SaveRAnomaly(Model.HotelService.TRAnomaly rAnomaly);

    }

    [ServiceContract(Name = "IRBuildingService", Namespace = "http://tempuri.org/")]
    public interface IRBuildingService
    {
        /// <summary>
        /// The parameter and result use a type from the client's UserService namespace; on the wire
        /// only a type's data contract name and namespace count, not the C# namespace it is
        /// declared in.
        /// </summary>
        [OperationContract]
        List<Model.UserService.TRBuilding> SearchRBuilding(Model.UserService.TRBuilding rBuilding);

    }

    [ServiceContract(Name = "IRRepairPlanService", Namespace = "http://tempuri.org/")]
    public interface IRRepairPlanService
    {
        /// <summary>
        /// Rows come back as dictionaries keyed by object rather than as a typed model, so callers
        /// read each column by its key, and a key spelt differently from the server's has no entry
        /// in the row.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan);

        /// <summary>
        /// Save and update operations here return a string rather than a typed result, so callers
        /// must interpret the text themselves.
        /// </summary>
        [OperationContract]
        string SaveRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan);

        [OperationContract]
        List<Model.RoomService.TRRepairPlan> SearchRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan);

        [OperationContract]
        string UpdateRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan);

    }

    [ServiceContract(Name = "IRRoomHourService", Namespace = "http://tempuri.org/")]
    public interface IRRoomHourService
    {
        [OperationContract]
        List<Model.RoomService.TRHourRoom> SearchRHourRoom(Model.RoomService.TRHourRoom trHourRoom);

    }

    [ServiceContract(Name = "IRRoomService", Namespace = "http://tempuri.org/")]
    public interface IRRoomService
    {
        /// <summary>
        /// Takes a whole list of rooms but a single cleanPerson string, so every room in the list
        /// is sent with the same person in one request.
        /// </summary>
        [OperationContract]
        string MakeCleanRoomByBath(List<Model.RoomService.TRRoom> rRoom, string cleanPerson);

        /// <summary>
        /// The parameter names, including activity_code and the nullable newPrice, are the element
        /// names of the request message, so renaming one would no longer match the element the
        /// server reads, even though the client still compiles.
        /// </summary>
        [OperationContract]
        string ChangeRoom(string orderNo, Model.RoomService.TRRoom originRoom, Model.RoomService.TRRoom targetRoom, decimal? newPrice, int isHandPrice, string activity_code);

        [OperationContract]
        string DeleteRHourRoom(Model.RoomService.TRHourRoom trHourRoom);

        [OperationContract]
        string DeleteTRLockRecord(Model.HotelService.TRLockRecord lockRecord);

        /// <summary>
        /// StartDate and EndDate keep their capital letters because the wire element names follow
        /// the parameter names exactly, case included.
        /// </summary>
        [OperationContract]
        List<Model.RoomService.TRRoom> FilterRoom(DateTime StartDate, DateTime EndDate, Model.RoomService.TRRoomType RoomType, string selectRoomType);

        /// <summary>
        /// Paged queries take the filter object plus a Model.RoomModels.PageUtil and return a
        /// ServerPage whose element type differs per operation: typed repair plans here, dictionary
        /// rows in QueryRoomManageInfoPage.
        /// </summary>
        [OperationContract]
        ServerPage<Model.RoomService.TRRepairPlan> QueryRepairRecordPage(Model.RoomService.TRRepairPlan rRepairPlan, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryRoomManageInfoPage(Model.RoomService.TRRoom rRoom, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        List<Dictionary<object, object>> QueryRoomOrder(Model.RoomService.TRRoom rRoom);

        [OperationContract]
        List<Dictionary<object, object>> QueryRoomOrderInfo(Model.RoomService.TRRoom rRoom);

        [OperationContract]
        List<Dictionary<object, object>> QueryRoomReserveInfo(Model.RoomService.TRRoom rRoom);

        /// <summary>
        /// falg is kept as spelt because it is the parameter's wire name; this one call carries a
        /// lock record, a global lock parameter and the flag together.
        /// </summary>
        [OperationContract]
        string SavaLockRecordAndGlobalLock(Model.HotelService.TRLockRecord lockRecord, Model.HotelService.TRGlobalLockPara globalLockPara, bool falg);

        [OperationContract]
        string SavaTRLockRecord(Model.HotelService.TRLockRecord lockRecord);

        [OperationContract]
        string SaveRHourRoom(Model.RoomService.TRHourRoom trHourRoom);

        [OperationContract]
        string SaveRHourRoomPrice(List<Model.RoomService.TRHourRoomPrice> trHourRoomPrices);

        [OperationContract]
        List<Model.RoomService.TRHourRoomPrice> SearchRHourRoomPrice(Model.RoomService.TRHourRoomPrice rHourRoomPrice);

        [OperationContract]
        List<Model.RoomService.TRRoom> SearchRRoom(Model.RoomService.TRRoom rRoom);

        [OperationContract]
        List<Model.RoomService.TRRoom> SearchRRooms(Model.RoomService.TRRoom rRoom);

        [OperationContract]
        List<Model.HotelService.TRGlobalLockPara> SearchTRGlobalLockPara(Model.HotelService.TRGlobalLockPara globalLockPara);

        [OperationContract]
        List<Model.HotelService.TRLockRecord> SearchTRLockRecord(Model.HotelService.TRLockRecord lockRecord);

        /// <summary>
        /// Room codes travel as one string in roomCodeListStr rather than as a list; the contract
        /// fixes no separator, so the string's format is agreed outside this declaration.
        /// </summary>
        [OperationContract]
        List<Model.RoomService.TRRoom> SelectTRRoomList(string roomCodeListStr, string hotelCode);

        [OperationContract]
        string UpdateRHourRoom(Model.RoomService.TRHourRoom trHourRoom);

        [OperationContract]
        string UpdateRRoom(Model.RoomService.TRRoom rRoom);

        [OperationContract]
        string UpdateRRoomByBath(List<Model.RoomService.TRRoom> rRoomList);

        [OperationContract]
        string UpdateRoomLock(Model.RoomService.TRRoom rRoom);

        [OperationContract]
        string UpdateTRLockRecord(Model.HotelService.TRLockRecord lockRecord);

        [OperationContract]
        string UpdateorAddRRoom(Model.RoomService.TRRoom rRoom);

    }

    [ServiceContract(Name = "IRRoomStateLogService", Namespace = "http://tempuri.org/")]
    public interface IRRoomStateLogService
    {
        [OperationContract]
        List<Model.RoomService.TRRoomStateLog> SearchRRoomStateLog(Model.RoomService.TRRoomStateLog rRoomStateLog);

        /// <summary>
        /// Same filter type as SearchRRoomStateLog above, with a PageUtil added, returning a
        /// ServerPage instead of a plain list.
        /// </summary>
        [OperationContract]
        ServerPage<Model.RoomService.TRRoomStateLog> SearchRRoomStateLogPage(Model.RoomService.TRRoomStateLog rRoomStateLog, Model.RoomModels.PageUtil pageUtil);

    }

    [ServiceContract(Name = "IRRoomTypeService", Namespace = "http://tempuri.org/")]
    public interface IRRoomTypeService
    {
        [OperationContract]
        List<Model.RoomService.TRRoomType> SearchRRoomType(Model.RoomService.TRRoomType rRoomType);

        [OperationContract]
        List<Dictionary<object, object>> SelectAllStandardByRoomType(Model.RoomService.TRRoomType rRoomType);

        [OperationContract]
        string UpdateorAddRRoomType(Model.RoomService.TRRoomType obj);

    }

    [ServiceContract(Name = "IRSpecialRoomPriceService", Namespace = "http://tempuri.org/")]
    public interface IRSpecialRoomPriceService
    {
        /// <summary>
        /// The parameter is named trHourRoomPrices although it carries special room prices; the
        /// name stays because it is the wire name.
        /// </summary>
        [OperationContract]
        string SaveRSpecialRoomPrice(List<Model.RoomService.TRSpecialRoomPrice> trHourRoomPrices);

        [OperationContract]
        List<Model.RoomService.TRSpecialRoomPrice> SearchRSpecialRoomPrice(Model.RoomService.TRSpecialRoomPrice rSpecialRoomPrice);

    }

    [ServiceContract(Name = "IRSpecialRoomService", Namespace = "http://tempuri.org/")]
    public interface IRSpecialRoomService
    {
        [OperationContract]
        string DeleteRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom);

        [OperationContract]
        string SaveRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom);

        [OperationContract]
        List<Model.RoomService.TRSpecialRoom> SearchRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom);

        [OperationContract]
        string UpdateRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom);

    }

    /// <summary>
    /// IULeaseMangerService keeps that spelling in its Name, and the Name is what must match the
    /// server.
    /// </summary>
    [ServiceContract(Name = "IULeaseMangerService", Namespace = "http://tempuri.org/")]
    public interface IULeaseMangerService
    {
        [OperationContract]
        List<Model.HotelService.TULeaseManger> SearchULeaseManger(Model.HotelService.TULeaseManger uLeaseManger);

    }
}
