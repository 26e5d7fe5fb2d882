// RoomConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class RoomConnect
    {
        /// <summary>
        /// Arguments and reply go through Conv.To on both sides, as in almost every method here:
        /// newPrice is passed as decimal? and isHandPrice as int.
        /// </summary>
        public static string ChangeRoom(string orderNo, Model.RoomService.TRRoom originRoom, Model.RoomService.TRRoom targetRoom, decimal newPrice, int isHandPrice, string activity_code)
        {
            // ServiceInvoker.Call gets the contract type, the result type, the name "RoomService"
            // and a lambda that makes the call on the contract instance it supplies; the same
            // shape repeats in every wrapper below.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.ChangeRoom(Conv.To<string>(orderNo), Conv.To<Model.RoomService.TRRoom>(originRoom), Conv.To<Model.RoomService.TRRoom>(targetRoom), Conv.To<decimal?>(newPrice), Conv.To<int>(isHandPrice), Conv.To<string>(activity_code))));
        }

        public static string DeleteRHourRoom(Model.RoomService.TRHourRoom trHourRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.DeleteRHourRoom(Conv.To<Model.RoomService.TRHourRoom>(trHourRoom))));
        }

        public static string DeleteRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom)
        {
            // IRSpecialRoomService calls still pass "RoomService", as do all other contracts in
            // this class; the name given to ServiceInvoker.Call does not follow the contract.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRSpecialRoomService, string>("RoomService", c => c.DeleteRSpecialRoom(Conv.To<Model.RoomService.TRSpecialRoom>(rSpecialRoom))));
        }

        public static string DeleteTRLockRecord(Model.HotelService.TRLockRecord lockRecord)
        {
            // TRLockRecord is from Model.HotelService though the contract is IRRoomService; types
            // from several model namespaces share these contracts.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.DeleteTRLockRecord(Conv.To<Model.HotelService.TRLockRecord>(lockRecord))));
        }

        public static Model.RoomService.TRRoom[] FilterRoom(DateTime StartDate, DateTime EndDate, Model.RoomService.TRRoomType RoomType, string selectRoomType)
        {
            // The contract returns List<TRRoom>; Conv.To turns that into the array callers get.
            return Conv.To<Model.RoomService.TRRoom[]>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Model.RoomService.TRRoom>>("RoomService", c => c.FilterRoom(Conv.To<DateTime>(StartDate), Conv.To<DateTime>(EndDate), Conv.To<Model.RoomService.TRRoomType>(RoomType), Conv.To<string>(selectRoomType))));
        }

        /// <summary>Repair plans with their room's number and room type title, one row each.</summary>
        public static ObservableCollection<Model.RoomModels.RepairPlanBusModel> QueryRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan)
        {
            // The filter goes to the server as is, without the Conv.To the other wrappers apply to
            // their arguments.
            var rows = ServiceInvoker.Call<Model.RoomService.IRRepairPlanService, List<Dictionary<object, object>>>("RoomService", c => c.QueryRRepairPlan(rRepairPlan));
            var result = new ObservableCollection<Model.RoomModels.RepairPlanBusModel>();
            // A null reply is treated as no rows, so callers always get a collection, empty in
            // that case.
            foreach (var row in rows ?? new List<Dictionary<object, object>>())
            {
                // The same row is converted twice, once to the display model and once to a
                // TRRepairPlan kept in _RepairPlan, so both hold values from one server row.
                var model = Conv.To<Model.RoomModels.RepairPlanBusModel>(row);
                model._RepairPlan = Conv.To<Model.RoomService.TRRepairPlan>(row);
                result.Add(model);
            }
            // Rows keep the order the server sent them in.
            return result;
        }

        public static Model.RoomModels.DataPage<Model.RoomService.TRRepairPlan> QueryRepairRecordPage(Model.RoomService.TRRepairPlan rRepairPlan, Model.RoomModels.PageUtil pageUtil)
        {
            // ServerPage from the contract becomes the client's DataPage through Conv.To;
            // QueryRoomManageInfoPage shows the same conversion done partly by hand.
            return Conv.To<Model.RoomModels.DataPage<Model.RoomService.TRRepairPlan>>(ServiceInvoker.Call<Model.RoomService.IRRoomService, ServerPage<Model.RoomService.TRRepairPlan>>("RoomService", c => c.QueryRepairRecordPage(Conv.To<Model.RoomService.TRRepairPlan>(rRepairPlan), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>Rooms of the room-management list, a page at a time.</summary>
        public static Model.RoomModels.DataPage<Model.RoomModels.RoomManageInfoModel> QueryRoomManageInfoPage(Model.RoomService.TRRoom rRoom, Model.RoomModels.PageUtil pageUtil)
        {
            // The page arrives with untyped rows, converted first to a DataPage of dictionaries
            // and only then mapped field by field below.
            var page = Conv.To<Model.RoomModels.DataPage<Dictionary<object, object>>>(ServiceInvoker.Call<Model.RoomService.IRRoomService, ServerPage<Dictionary<object, object>>>("RoomService", c => c.QueryRoomManageInfoPage(Conv.To<Model.RoomService.TRRoom>(rRoom), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
            var result = new Model.RoomModels.DataPage<Model.RoomModels.RoomManageInfoModel>();
            // When conversion gives null, a fresh DataPage goes back with nothing copied into it.
            if (page == null)
            {
                return result;
            }
            // The server's PageUtil is carried over unchanged; only the rows are rebuilt.
            result.PageUtil = page.PageUtil;
            // A null row list is read as empty, leaving result.List as the DataPage created it.
            foreach (var row in page.List ?? new ObservableCollection<Dictionary<object, object>>())
            {
                // Each field is read through Cell, which accepts the key with or without a leading
                // underscore: a row holding "_room_no" = "101" and no "room_no" gives RoomNo
                // "101", and a missing key hands null to Conv.To.
                result.List.Add(new Model.RoomModels.RoomManageInfoModel
                {
                    RoomID = Conv.To<int>(Cell(row, "id")),
                    RoomCode = Conv.To<string>(Cell(row, "room_code")),
                    RoomNo = Conv.To<string>(Cell(row, "room_no")),
                    RoomType = Conv.To<string>(Cell(row, "room_type_title")),
                    RoomState = Conv.To<string>(Cell(row, "room_state_code")),
                    RoomComment = Conv.To<string>(Cell(row, "remark")),
                    RoomManageInfo = Conv.To<string>(Cell(row, "room_manage_info")),
                    BusinessAttrTitle = Conv.To<string>(Cell(row, "business_attr_title"))
                });
            }
            return result;
        }

        /// <summary>
        /// Looks a column up by bare key first, then by the same key with "_" in front, and returns
        /// null when neither is present.
        /// </summary>
        private static object Cell(Dictionary<object, object> row, string key)
        {
            object value;
            // The bare key wins when both exist: for a row with "id" = 5 and "_id" = 7, Cell(row,
            // "id") returns 5. Keys compare through the dictionary's comparer, so only keys equal
            // to the given string match.
            return row.TryGetValue(key, out value) || row.TryGetValue("_" + key, out value) ? value : null;
        }

        public static ObservableCollection<Model.RoomMinStateModel> QueryRoomOrder(Model.RoomService.TRRoom rRoom)
        {
            // Dictionary rows from the server go straight to Conv.To, which shapes them into
            // RoomMinStateModel items.
            return Conv.To<ObservableCollection<Model.RoomMinStateModel>>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Dictionary<object, object>>>("RoomService", c => c.QueryRoomOrder(Conv.To<Model.RoomService.TRRoom>(rRoom))));
        }

        /// <summary>The room and its stay as the room panel shows it (empty when the room is not found).</summary>
        public static Model.RoomMaxStateModel QueryRoomOrderInfo(Model.RoomService.TRRoom rRoom)
        {
            var rows = ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Dictionary<object, object>>>("RoomService", c => c.QueryRoomOrderInfo(Conv.To<Model.RoomService.TRRoom>(rRoom)));
            // Only the first row is used; a null or empty reply gives a new, blank
            // RoomMaxStateModel rather than null, so callers need no null check.
            return rows != null && rows.Count > 0 ? Conv.To<Model.RoomMaxStateModel>(rows[0]) : new Model.RoomMaxStateModel();
        }

        /// <summary>The room's current booking as the room-state panel shows it (empty when it has none).</summary>
        public static Model.RoomMediumStateModel QueryRoomReserveInfo(Model.RoomService.TRRoom rRoom)
        {
            // rRoom is sent without Conv.To here, unlike QueryRoomOrderInfo.
            var rows = ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Dictionary<object, object>>>("RoomService", c => c.QueryRoomReserveInfo(rRoom));
            // Same first-row rule as QueryRoomOrderInfo: extra rows are ignored and no rows yields
            // a blank model.
            return rows != null && rows.Count > 0 ? Conv.To<Model.RoomMediumStateModel>(rows[0]) : new Model.RoomMediumStateModel();
        }

        public static string SavaLockRecordAndGlobalLock(Model.HotelService.TRLockRecord lockRecord, Model.HotelService.TRGlobalLockPara globalLockPara, bool falg)
        {
            // falg is passed on as a bool, with the lock record and the global lock parameters in
            // the same call.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.SavaLockRecordAndGlobalLock(Conv.To<Model.HotelService.TRLockRecord>(lockRecord), Conv.To<Model.HotelService.TRGlobalLockPara>(globalLockPara), Conv.To<bool>(falg))));
        }

        public static string SavaTRLockRecord(Model.HotelService.TRLockRecord lockRecord)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.SavaTRLockRecord(Conv.To<Model.HotelService.TRLockRecord>(lockRecord))));
        }

        public static long SaveRAnomaly(Model.HotelService.TRAnomaly rAnomaly)
        {
            // The only wrapper here with a long reply; the number is whatever the server's
            // SaveRAnomaly returns.
            return Conv.To<long>(ServiceInvoker.Call<Model.RoomService.IRAnomalyService, long>("RoomService", c => c.SaveRAnomaly(Conv.To<Model.HotelService.TRAnomaly>(rAnomaly))));
        }

        public static string SaveRHourRoom(Model.RoomService.TRHourRoom trHourRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.SaveRHourRoom(Conv.To<Model.RoomService.TRHourRoom>(trHourRoom))));
        }

        public static string SaveRHourRoomPrice(ObservableCollection<Model.RoomService.RoomPriceModel> trHourRoomPrices)
        {
            // The price models are converted by RoomPriceModel.ToHourRoomPrices before the call,
            // not by Conv.To.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.SaveRHourRoomPrice(Model.RoomService.RoomPriceModel.ToHourRoomPrices(trHourRoomPrices))));
        }

        public static string SaveRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRepairPlanService, string>("RoomService", c => c.SaveRRepairPlan(Conv.To<Model.RoomService.TRRepairPlan>(rRepairPlan))));
        }

        public static string SaveRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRSpecialRoomService, string>("RoomService", c => c.SaveRSpecialRoom(Conv.To<Model.RoomService.TRSpecialRoom>(rSpecialRoom))));
        }

        public static string SaveRSpecialRoomPrice(ObservableCollection<Model.RoomService.RoomPriceModel> trHourRoomPrices)
        {
            // Takes the same ObservableCollection<RoomPriceModel> as SaveRHourRoomPrice, parameter
            // name included, but converts it with ToSpecialRoomPrices and calls
            // IRSpecialRoomPriceService.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRSpecialRoomPriceService, string>("RoomService", c => c.SaveRSpecialRoomPrice(Model.RoomService.RoomPriceModel.ToSpecialRoomPrices(trHourRoomPrices))));
        }

        public static ObservableCollection<Model.BuildingCategory> SearchRBuilding(Model.UserService.TRBuilding rBuilding)
        {
            // rBuilding goes out unconverted, while the List<TRBuilding> reply is converted by
            // Conv.To into BuildingCategory items.
            return Conv.To<ObservableCollection<Model.BuildingCategory>>(ServiceInvoker.Call<Model.RoomService.IRBuildingService, List<Model.UserService.TRBuilding>>("RoomService", c => c.SearchRBuilding(rBuilding)));
        }

        /// <summary>Marks the rooms clean, cleaned by the person named.</summary>
        public static string MakeCleanRoomByBath(Model.RoomService.TRRoom[] rRoom, string cleanPerson)
        {
            // The array is copied into a new List for the contract, and the string reply is
            // returned without Conv.To. A null rRoom makes the List constructor throw
            // ArgumentNullException inside the lambda that ServiceInvoker runs.
            return ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.MakeCleanRoomByBath(new List<Model.RoomService.TRRoom>(rRoom), cleanPerson));
        }

        public static ObservableCollection<Model.RoomService.TRHourRoom> SearchRHourRoom(Model.RoomService.TRHourRoom trHourRoom)
        {
            // IRRoomHourService is used only for this search; saving, updating and deleting hour
            // rooms go through IRRoomService.
            return Conv.To<ObservableCollection<Model.RoomService.TRHourRoom>>(ServiceInvoker.Call<Model.RoomService.IRRoomHourService, List<Model.RoomService.TRHourRoom>>("RoomService", c => c.SearchRHourRoom(Conv.To<Model.RoomService.TRHourRoom>(trHourRoom))));
        }

        public static Model.RoomService.TRHourRoomPrice[] SearchRHourRoomPrice(Model.RoomService.TRHourRoomPrice rHourRoomPrice)
        {
            // List from the server, array to the caller, as with the other array-returning
            // searches.
            return Conv.To<Model.RoomService.TRHourRoomPrice[]>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Model.RoomService.TRHourRoomPrice>>("RoomService", c => c.SearchRHourRoomPrice(Conv.To<Model.RoomService.TRHourRoomPrice>(rHourRoomPrice))));
        }

        public static List<Model.RoomService.TRRepairPlan> SearchRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan)
        {
            // Here the reply and the return type are both List<TRRepairPlan>, yet it still passes
            // through Conv.To.
            return Conv.To<List<Model.RoomService.TRRepairPlan>>(ServiceInvoker.Call<Model.RoomService.IRRepairPlanService, List<Model.RoomService.TRRepairPlan>>("RoomService", c => c.SearchRRepairPlan(Conv.To<Model.RoomService.TRRepairPlan>(rRepairPlan))));
        }

        public static Model.RoomService.TRRoom[] SearchRRoom(Model.RoomService.TRRoom rRoom)
        {
            // Returns an array, while SearchRRooms below sends the same kind of filter to a
            // different operation and returns an ObservableCollection.
            return Conv.To<Model.RoomService.TRRoom[]>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Model.RoomService.TRRoom>>("RoomService", c => c.SearchRRoom(Conv.To<Model.RoomService.TRRoom>(rRoom))));
        }

        public static List<Model.RoomService.TRRoomStateLog> SearchRRoomStateLog(Model.RoomService.TRRoomStateLog rRoomStateLog)
        {
            // Unpaged counterpart of SearchRRoomStateLogPage, on IRRoomStateLogService.
            return Conv.To<List<Model.RoomService.TRRoomStateLog>>(ServiceInvoker.Call<Model.RoomService.IRRoomStateLogService, List<Model.RoomService.TRRoomStateLog>>("RoomService", c => c.SearchRRoomStateLog(Conv.To<Model.RoomService.TRRoomStateLog>(rRoomStateLog))));
        }

        public static Model.RoomModels.DataPage<Model.RoomService.TRRoomStateLog> SearchRRoomStateLogPage(Model.RoomService.TRRoomStateLog rRoomStateLog, Model.RoomModels.PageUtil pageUtil)
        {
            // Paged like QueryRepairRecordPage: ServerPage in, DataPage out.
            return Conv.To<Model.RoomModels.DataPage<Model.RoomService.TRRoomStateLog>>(ServiceInvoker.Call<Model.RoomService.IRRoomStateLogService, ServerPage<Model.RoomService.TRRoomStateLog>>("RoomService", c => c.SearchRRoomStateLogPage(Conv.To<Model.RoomService.TRRoomStateLog>(rRoomStateLog), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        public static Model.RoomService.TRRoomType[] SearchRRoomType(Model.RoomService.TRRoomType rRoomType)
        {
            return Conv.To<Model.RoomService.TRRoomType[]>(ServiceInvoker.Call<Model.RoomService.IRRoomTypeService, List<Model.RoomService.TRRoomType>>("RoomService", c => c.SearchRRoomType(Conv.To<Model.RoomService.TRRoomType>(rRoomType))));
        }

        public static ObservableCollection<Model.RoomService.TRRoom> SearchRRooms(Model.RoomService.TRRoom rRoom)
        {
            return Conv.To<ObservableCollection<Model.RoomService.TRRoom>>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Model.RoomService.TRRoom>>("RoomService", c => c.SearchRRooms(Conv.To<Model.RoomService.TRRoom>(rRoom))));
        }

        public static ObservableCollection<Model.RoomService.TRSpecialRoom> SearchRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom)
        {
            return Conv.To<ObservableCollection<Model.RoomService.TRSpecialRoom>>(ServiceInvoker.Call<Model.RoomService.IRSpecialRoomService, List<Model.RoomService.TRSpecialRoom>>("RoomService", c => c.SearchRSpecialRoom(Conv.To<Model.RoomService.TRSpecialRoom>(rSpecialRoom))));
        }

        public static Model.RoomService.TRSpecialRoomPrice[] SearchRSpecialRoomPrice(Model.RoomService.TRSpecialRoomPrice rSpecialRoomPrice)
        {
            return Conv.To<Model.RoomService.TRSpecialRoomPrice[]>(ServiceInvoker.Call<Model.RoomService.IRSpecialRoomPriceService, List<Model.RoomService.TRSpecialRoomPrice>>("RoomService", c => c.SearchRSpecialRoomPrice(Conv.To<Model.RoomService.TRSpecialRoomPrice>(rSpecialRoomPrice))));
        }

        public static Model.HotelService.TRGlobalLockPara[] SearchTRGlobalLockPara(Model.HotelService.TRGlobalLockPara globalLockPara)
        {
            return Conv.To<Model.HotelService.TRGlobalLockPara[]>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Model.HotelService.TRGlobalLockPara>>("RoomService", c => c.SearchTRGlobalLockPara(Conv.To<Model.HotelService.TRGlobalLockPara>(globalLockPara))));
        }

        public static Model.HotelService.TRLockRecord[] SearchTRLockRecord(Model.HotelService.TRLockRecord lockRecord)
        {
            return Conv.To<Model.HotelService.TRLockRecord[]>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Model.HotelService.TRLockRecord>>("RoomService", c => c.SearchTRLockRecord(Conv.To<Model.HotelService.TRLockRecord>(lockRecord))));
        }

        public static Model.HotelService.TULeaseManger[] SearchULeaseManger(Model.HotelService.TULeaseManger uLeaseManger)
        {
            // IULeaseMangerService is another contract reached through the same "RoomService"
            // name.
            return Conv.To<Model.HotelService.TULeaseManger[]>(ServiceInvoker.Call<Model.RoomService.IULeaseMangerService, List<Model.HotelService.TULeaseManger>>("RoomService", c => c.SearchULeaseManger(Conv.To<Model.HotelService.TULeaseManger>(uLeaseManger))));
        }

        public static ObservableCollection<Model.HotelService.StandardModel> SelectAllStandardByRoomType(Model.RoomService.TRRoomType rRoomType)
        {
            // Standards come back as dictionary rows; Conv.To alone shapes them into StandardModel
            // items, with no key mapping as in QueryRoomManageInfoPage.
            return Conv.To<ObservableCollection<Model.HotelService.StandardModel>>(ServiceInvoker.Call<Model.RoomService.IRRoomTypeService, List<Dictionary<object, object>>>("RoomService", c => c.SelectAllStandardByRoomType(Conv.To<Model.RoomService.TRRoomType>(rRoomType))));
        }

        public static List<Model.RoomService.TRRoom> SelectTRRoomList(string roomCodeListStr, string hotelCode)
        {
            // roomCodeListStr is sent as a single string; its layout is whatever the server's
            // SelectTRRoomList expects.
            return Conv.To<List<Model.RoomService.TRRoom>>(ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Model.RoomService.TRRoom>>("RoomService", c => c.SelectTRRoomList(Conv.To<string>(roomCodeListStr), Conv.To<string>(hotelCode))));
        }

        public static string UpdateRHourRoom(Model.RoomService.TRHourRoom trHourRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.UpdateRHourRoom(Conv.To<Model.RoomService.TRHourRoom>(trHourRoom))));
        }

        public static string UpdateRRepairPlan(Model.RoomService.TRRepairPlan rRepairPlan)
        {
            // Update counterpart of SaveRRepairPlan on IRRepairPlanService; both return the
            // server's string unchanged apart from Conv.To.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRepairPlanService, string>("RoomService", c => c.UpdateRRepairPlan(Conv.To<Model.RoomService.TRRepairPlan>(rRepairPlan))));
        }

        public static string UpdateRRoom(Model.RoomService.TRRoom rRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.UpdateRRoom(Conv.To<Model.RoomService.TRRoom>(rRoom))));
        }

        public static string UpdateRRoomByBath(Model.RoomService.TRRoom[] rRoomList)
        {
            // Unlike MakeCleanRoomByBath, the array reaches the contract's List through Conv.To
            // rather than the List constructor.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.UpdateRRoomByBath(Conv.To<List<Model.RoomService.TRRoom>>(rRoomList))));
        }

        public static string UpdateRSpecialRoom(Model.RoomService.TRSpecialRoom rSpecialRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRSpecialRoomService, string>("RoomService", c => c.UpdateRSpecialRoom(Conv.To<Model.RoomService.TRSpecialRoom>(rSpecialRoom))));
        }

        public static string UpdateRoomLock(Model.RoomService.TRRoom rRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.UpdateRoomLock(Conv.To<Model.RoomService.TRRoom>(rRoom))));
        }

        public static string UpdateTRLockRecord(Model.HotelService.TRLockRecord lockRecord)
        {
            // Lock records have save, update, delete and search wrappers here, each a single call
            // on IRRoomService.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.UpdateTRLockRecord(Conv.To<Model.HotelService.TRLockRecord>(lockRecord))));
        }

        public static string UpdateorAddRRoom(Model.RoomService.TRRoom rRoom)
        {
            // One operation covers both update and add; which one happens is decided by the
            // server.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomService, string>("RoomService", c => c.UpdateorAddRRoom(Conv.To<Model.RoomService.TRRoom>(rRoom))));
        }

        public static string UpdateorAddRRoomType(Model.RoomService.TRRoomType obj)
        {
            // Same update-or-add call for room types, on IRRoomTypeService.
            return Conv.To<string>(ServiceInvoker.Call<Model.RoomService.IRRoomTypeService, string>("RoomService", c => c.UpdateorAddRRoomType(Conv.To<Model.RoomService.TRRoomType>(obj))));
        }
    }
}
