/*
 * Computes front-desk money totals, builds the room-type price catalog with per-status room
 * counts, prices deposits by rate type, and fills print-document payloads. Balance totals turn the
 * incoming Hashtable into a filter, query account rows and fold them into a decimal string.
 * Pricing starts from each room type's base row. A rate-type switch then replaces the first-night
 * price from customer, protocol or mediator price tables. Hour-room and special-room schemes for
 * the check-in standard override that price in turn, so the last matching scheme wins. Print
 * methods take a template model for the business date, set its fields and return it serialized.
 */
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.NewModel.Base;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service.Base;
using Quartz;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店相关
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 交易帐务
        /// <summary>
        /// 合计消费
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetRoomCost(Hashtable param)
        {
            // The Hashtable is deserialized into a THAccounts filter, and each matching account
            // row adds its RoomNightNo to the total.
            var accs = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHACByList(SerializeHelper.Deserialize<THAccounts>(param));
            // Accumulates as float. For example, rows with RoomNightNo 1, 0.5 and null give 1.5.
            float sum = 0;
            accs.ForEach(acc => {
                // The null check matters because casting a null nullable value to float throws
                // InvalidOperationException.
                if (acc.RoomNightNo != null)
                {
                    sum += (float)acc.RoomNightNo;
                }
            });
            // With no matching rows the result is "0".
            return sum.ToString();
        }
        /// <summary>
        /// 客人
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetUserCost(Hashtable param)
        {
            // Keeps only customer-balance rows of the deserialized THUnitAccount filter. The Where
            // is deferred and is enumerated separately by each of the two sums below.
            var userAccs = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.Search(SerializeHelper.Deserialize<THUnitAccount>(param)).Where(x => x.AccountsType == (int)AccountTypeEnum.CustomerBalance);
            // Deposits are Recharge rows plus OtherPayment rows paid in as DepositCash. Because
            // the arithmetic is nullable, one row with null Money turns the whole sum null, and
            // the return line then treats it as 0.
            System.Nullable<decimal> sumjs = 0;
            userAccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Recharge || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.DepositCash)).ToList().ForEach(y =>
            {
                sumjs = sumjs + y.Money;
            });
            // Refunds are Refund rows plus OtherPayment rows paid out as PayCash.
            System.Nullable<decimal> sumtk = 0;
            userAccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Refund || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.PayCash)).ToList().ForEach(y =>
            {
                // Each refund row adds twice its Money. For example, Recharge 500 and one Refund
                // 100 give 500 - 200 = 300.
                sumtk = sumtk + y.Money * 2;
            });
            // A null sum counts as 0, so the result is deposits minus refunds and can be negative.
            return ((sumjs == null ? 0 : sumjs) - (sumtk == null ? 0 : sumtk)).ToString();
        }
        /// <summary>
        /// 团队
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetGroupCost(Hashtable param)
        {
            // Uses the same deposit-minus-refund fold as the customer total, limited to
            // group-balance rows. The nulls and doubled refunds behave the same way.
            var groupAccs = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.Search(SerializeHelper.Deserialize<THUnitAccount>(param)).Where(x => x.AccountsType == (int)AccountTypeEnum.GroupBalance);
            System.Nullable<decimal> sumjs = 0;
            groupAccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Recharge || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.DepositCash)).ToList().ForEach(y =>
            {
                sumjs = sumjs + y.Money;
            });
            System.Nullable<decimal> sumtk = 0;
            groupAccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Refund || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.PayCash)).ToList().ForEach(y =>
            {
                sumtk = sumtk + y.Money * 2;
            });
            return ((sumjs == null ? 0 : sumjs) - (sumtk == null ? 0 : sumtk)).ToString();
        }
        /// <summary>
        /// 协议
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetSjsCost(Hashtable param)
        {
            // Uses the same fold as the customer and group totals, limited to protocol-balance
            // rows.
            var protocolAccs = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.Search(SerializeHelper.Deserialize<THUnitAccount>(param)).Where(x => x.AccountsType == (int)AccountTypeEnum.ProtocolBalance);
            System.Nullable<decimal> sumjs = 0;
            protocolAccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Recharge || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.DepositCash)).ToList().ForEach(y =>
            {
                sumjs = sumjs + y.Money;
            });
            System.Nullable<decimal> sumtk = 0;
            protocolAccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Refund || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.PayCash)).ToList().ForEach(y =>
            {
                sumtk = sumtk + y.Money * 2;
            });
            return ((sumjs == null ? 0 : sumjs) - (sumtk == null ? 0 : sumtk)).ToString();
        }
        /// <summary>
        /// 中介
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetZhjCost(Hashtable param)
        {
            // Uses the same fold as the other balance totals, limited to mediator-balance rows.
            var medaccs = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.Search(SerializeHelper.Deserialize<THUnitAccount>(param)).Where(x => x.AccountsType == (int)AccountTypeEnum.MediatorBalance);
            System.Nullable<decimal> sumjs = 0;
            medaccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Recharge || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.DepositCash)).ToList().ForEach(y =>
            {
                sumjs = sumjs + y.Money;
            });
            System.Nullable<decimal> sumtk = 0;
            medaccs.Where(x => x.MoneyType == (int)MoneyTypeEnum.Refund || (x.MoneyType == (int)MoneyTypeEnum.OtherPayment && x.TransactionMode == (int)TransactionModeEnum.PayCash)).ToList().ForEach(y =>
            {
                sumtk = sumtk + y.Money * 2;
            });
            return ((sumjs == null ? 0 : sumjs) - (sumtk == null ? 0 : sumtk)).ToString();
        }
        /// <summary>
        /// 合计押金
        /// </summary>
        /// <param name="param">the check-in's rooms (room_types, comma-separated), days and an order's market_type, standard_type, standard and customer codes</param>
        /// <returns></returns>
        public string GetRoomDeposit(Hashtable param)
        {
            // Running deposit total over every listed room type.
            System.Nullable<decimal> guaMoney = 0;
            // room_types must be present, or ToString throws NullReferenceException. Each
            // comma-separated code is priced separately. For example, "K1,K2" with days 3 sums
            // RoomDeposit for K1 times 3 plus RoomDeposit for K2 times 3.
            foreach (string roomType in param["room_types"].ToString().Split(','))
            {
                // The caller's Hashtable is changed in place. RoomDeposit reads room_type_code
                // from it, so the code must be set before each call. After the loop the key holds
                // the last code.
                param["room_type_code"] = roomType;
                // days is converted on every pass, and a non-numeric value throws FormatException.
                guaMoney = guaMoney + Service.User.Impl.UserService.RoomDeposit(param) * Convert.ToInt32(param["days"]);
            }
            return guaMoney.ToString();
        }
        #endregion

        #region 营销管理

        /// <summary>
        /// 查询房价目录数据【房型维度】
        /// </summary>
        /// <param name="sqlweb">查询条件</param>
        /// <returns></returns>
        public string QueryRoomPriceCatalogByRoomType(string getParameter)
        {
            // Any failure during the build becomes an exception JSON string instead of
            // propagating. This includes a missing Hashtable key, a non-numeric page size or a
            // room row without room_status.
            try
            {
                // getParameter is JSON for a SqlWhere. SplitSqlParam turns it into the where,
                // hotelCode, page, rows and sortColumns entries read below.
                SqlWhere sqlweb = SerializeHelper.Deserialize<SqlWhere>(getParameter);
                Hashtable ht = SplitSqlParam(sqlweb);
                var orderList = ht["where"].ToString();
                var orderHotelCode = ht["hotelCode"].ToString();
                // Removes the room_type_code LIKE clause text, so the room-type query is filtered
                // only by the remaining conditions and the hotel code.
                var match = System.Text.RegularExpressions.Regex.Replace(orderList, @"room_type_code like N'%(.+)%'", "");
                var hashQuery = new Hashtable() { { "where", match }, { "hotelCode", orderHotelCode } };
                // page and rows go through int.Parse, so non-numeric values throw and land in the
                // catch.
                var roomTypeDetailList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.QueryRoomTypeDetail(hashQuery, int.Parse(ht["page"].ToString()), int.Parse(ht["rows"].ToString()), ht["sortColumns"].ToString());
                List<RoomPriceCatalog> result = new List<RoomPriceCatalog>();
                // Code-table entries for T_R_ROOM.status_code. roomStatus uses them to turn a room
                // type's status code into its short description.
                var statusCodeList = BusinessDataAccessFacade.BusinessFacade.HeBusiness.SearchThe(new List<THE>() { new THE() { TableCode = "T_R_ROOM", FieldCode = "status_code" } });
                // typeCatalogList is returned as BookingList and result as RoomTypeList. Each gets
                // one entry per room type, but the entries are separate objects, so the count
                // patch further down writes to both.
                var typeCatalogList = new List<RoomPriceCatalog>();
                List<RoomPriceCatalog> allRoomList= new List<RoomPriceCatalog>();
                // One pass per room type on the requested page. Each row must carry
                // room_type_code, roomTypeCode, roomName, room_status, room_no and room_num.
                foreach (var roomTypeItem in roomTypeDetailList)
                {
                    // Rooms of this type in the hotel, as Hashtables. Both counting helpers read
                    // room_status from each room and read sale_state when present.
                    var roomList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRoom(roomTypeItem["room_type_code"].ToString(), orderHotelCode);
                    int pendingVer = 0, roomRegistered = 0, expectledDeparture = 0, noCheckinLock = 0, residuary = 0, pendingCheck = 0;
                    // The helper assigns every out variable, so the zero initializers above never
                    // reach the result.
                    roomTypeCounts(roomList, out pendingVer, out roomRegistered, out expectledDeparture, out noCheckinLock, out residuary, out pendingCheck);
                    // This is the RoomTypeList entry. Its let-rate fields are set only by the loop
                    // below, while its RoomTypeCount may later be replaced by the statistical
                    // count.
                    RoomPriceCatalog item = new RoomPriceCatalog()
                    {
                        RoomName = roomTypeItem["roomName"].ToString(),
                        RoomTypeCode = Convert.ToString(roomTypeItem["roomTypeCode"]),
                        RoomStatus = roomStatus(statusCodeList, roomTypeItem["room_status"].ToString()),
                        RoomTypeColor=new Dictionary<string, string>(),
                        PendingCheck = pendingCheck,
                        PendingVer = pendingVer,
                        RoomRegistered = roomRegistered,
                        ExpectledDeparture = expectledDeparture,
                        NoCheckinLock = noCheckinLock,
                        RoomList = Convert.ToInt32(roomTypeItem["room_no"]),
                        Residuary = residuary,
                        RoomTypeCount = Convert.ToInt32(roomTypeItem["room_num"])
                    };
                    // Added before the let-rate loop, which then changes the same object through
                    // the item reference.
                    result.Add(item);
                    //供租率=（在住的含脏房间数+预计离店的含脏房-在住的含脏的钟点房）/（酒店开房数-大厅帐房数-拒售房数-维护房数-内部用房数）
                    int totalRoomNum = 0;//供租房数
                    int registeredRoomNum = 0;//在住的含脏房
                    int expletDepartureRoomNum = 0;//预计离店的含脏房
                    int hourRegisteredRoomNum = 0;//钟点房含脏房
                    totalLetRoomRateCounts(roomList, out totalRoomNum, out registeredRoomNum, out expletDepartureRoomNum, out hourRegisteredRoomNum);
                    // The let-rate totals are copied into item only when at least one room of the
                    // type has room_status C_H_28; otherwise they keep their defaults. Several
                    // matching rooms just write the same values again. Here a null room_status is
                    // read as empty, while the counting helpers would throw on it.
                    foreach (var roomItem in roomList)
                    {
                        string roomstate = roomItem["room_status"] == null ? "" : roomItem["room_status"].ToString();
                        if (roomstate == "C_H_28")
                        {
                            item.Total_room_nums_letrent_rate = totalRoomNum;//供租房数
                            item.Registered_room_nums_letrent_rate = registeredRoomNum;//在住的含脏房  
                            item.Nights_room_type_letrent_rate = expletDepartureRoomNum;//预计离店的含脏房  
                            item.Nights_room_nums_letrent_rate = hourRegisteredRoomNum;//钟点房含脏房  
                        }
                    }
                    // This is the BookingList entry. It has the same counts as item, but its
                    // let-rate fields are set whatever the room statuses are.
                    RoomPriceCatalog roomPriceCatalog = new RoomPriceCatalog()
                    {
                        RoomName = roomTypeItem["roomName"].ToString(),
                        RoomTypeCode = Convert.ToString(roomTypeItem["roomTypeCode"]),
                        RoomStatus = roomStatus(statusCodeList, roomTypeItem["room_status"].ToString()),
                        RoomTypeColor = new Dictionary<string, string>(),
                        PendingCheck = pendingCheck,
                        PendingVer = pendingVer,
                        RoomRegistered = roomRegistered,
                        ExpectledDeparture = expectledDeparture,
                        NoCheckinLock = noCheckinLock,
                        RoomList = Convert.ToInt32(roomTypeItem["room_no"]),
                        Residuary = residuary,
                        RoomTypeCount = Convert.ToInt32(roomTypeItem["room_num"]),
                        Total_room_nums_letrent_rate = totalRoomNum,//供租房数
                        Registered_room_nums_letrent_rate = registeredRoomNum,//在住的含脏房 
                        Nights_room_type_letrent_rate = expletDepartureRoomNum,//预计离店的含脏房 
                        Nights_room_nums_letrent_rate= hourRegisteredRoomNum,//钟点房含脏房   
                };
                    typeCatalogList.Add(roomPriceCatalog);
                    // Collects only the RoomCode of every room whose RoomTypeCode equals this
                    // type's code, with no sort order. The list grows across all room types on the
                    // page and is returned as allRoomList.
                    allRoomList.AddRange(
           BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchPageList(
                             new HashSet<System.Linq.Expressions.Expression<Func<TRRoom, bool>>>() 
                             { 
                                x=> x.RoomTypeCode==roomTypeItem["roomTypeCode"].ToString()
                             },new ModelFieldCollection().SetSortColumns("")).Select(
                             x => new RoomPriceCatalog
                             {
                                 RoomCode = x.RoomCode
                             }).ToList()
                             );
                }
                // Two predicates over the statistical detail table: one on the creator and one on
                // the updater, both tied to the current user. The branch below replaces both of
                // them.
                var hashRoomTypeList = new List<System.Linq.Expressions.Expression<Func<THRoomTypeStatisticalDetail, bool>>> 
                {  
                    x =>  x.CreatePerson == HUserInfo.Id, 
                    x =>  x.UpdatePerson == HUserInfo.Id
                };
                // When getParameter does not parse as a long, rows are limited to the current
                // business date. When it does parse, the number is matched against StandardCode
                // with no date limit.
                if (!long.TryParse(getParameter, out long tJrStandardAccountId))
                {
                    // Date drops the time part. For example, a business date of the 5th gives the
                    // half-open window from the 5th at 00:00 up to, but not including, the 6th at
                    // 00:00.
                    var today = HDateTimeInfo.BizDate().Date;
                    var tomorrow = today.AddDays(1);
                    // Creation must fall inside the business day for the first predicate, and an
                    // update must fall inside it for the second.
                    hashRoomTypeList[0] = x => x.CreatePerson == HUserInfo.Id && x.CreateTime >= today && x.CreateTime < tomorrow;
                    hashRoomTypeList[1] = x => x.UpdatePerson == HUserInfo.Id && x.UpdateTime >= today && x.UpdateTime < tomorrow;
                }
                else
                {
                    // The parsed number stands in for the date window, and the user condition is
                    // kept.
                    hashRoomTypeList[0] = x => x.StandardCode == tJrStandardAccountId && x.CreatePerson == HUserInfo.Id;
                    hashRoomTypeList[1] = x => x.StandardCode == tJrStandardAccountId && x.UpdatePerson == HUserInfo.Id;
                }
                // The detail rows are searched once and then matched per room type in memory.
                var hrtstd = BusinessDataAccessFacade.BusinessFacade.HRoomTypeStatisticalDetailsBusiness.Search(hashRoomTypeList);
                // Replaces RoomTypeCount in both entry lists with the statistical RoomCounts for
                // each room type that has a matching detail row.
                foreach (var roomTypeItem in roomTypeDetailList)
                {
                    // First throws when no detail row matches. The empty catch then keeps the
                    // count taken from room_num and moves on to the next type.
                    try
                    {
                        // RoomType is converted to a string, so it must equal the roomTypeCode
                        // text exactly.
                        var temp = hrtstd.First(x => Convert.ToString(x.RoomType) == roomTypeItem["roomTypeCode"].ToString());
                        // Written into both lists because they hold separate objects for the same
                        // room type.
                        result.First(x => x.RoomTypeCode == roomTypeItem["roomTypeCode"].ToString()).RoomTypeCount = (int)temp.RoomCounts;
                        typeCatalogList.Find(x => x.RoomTypeCode == roomTypeItem["roomTypeCode"].ToString()).RoomTypeCount = (int)temp.RoomCounts;
                    }
                    catch { }
                }

                // effectiveRoom and effectiveroomTypeFilter come from the room and room-type
                // business objects for the same hotel code.
                return SerializeHelper.Serialize(new Dictionary<string, object>()
                {
                    ["RoomTypeList"] = result,
                    ["BookingList"] = typeCatalogList,
                    ["effectiveRoom"] = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.GetExclusionRoomType(orderHotelCode),
                    ["effectiveroomTypeFilter"] = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.ExclusionRoomType(orderHotelCode),
                    ["allRoomList"] = allRoomList
                });
            }
            catch (Exception error)
            {
                // Only the exception message is returned; the stack trace is dropped.
                return SerializeHelper.FormatExceptionJson(error.Message);
            }
        }

        /// <summary>
        /// 查询房价目录数据【房型维度】 （快捷入住接口）
        /// </summary>
        /// <param name="sqlweb">查询条件</param>
        /// <returns></returns>
        public string QueryRoomPriceCatalogByRoomType_Quick(string getParameter)
        {
            // Gives the same result as the room-type catalog query through a second entry point.
            return QueryRoomPriceCatalogByRoomType(getParameter);
        }

        /// <summary>
        /// Derives per-status counts from a room list. RoomRegistered, ExpectledDeparture and
        /// NoCheckinLock count status codes C_H_28, C_H_32 and C_H_46, and Residuary counts
        /// everything else, so the four always add up to the room count. For example, statuses
        /// C_H_28, C_H_28, C_H_46 and one other code give 2, 0, 1 and 1.
        /// </summary>
        private void roomTypeCounts(IEnumerable<Hashtable> roomList, out System.Int32 pendingVer, out System.Int32 roomRegistered, out System.Int32 expectledDeparture, out System.Int32 noCheckinLock, out System.Int32 residuary, out System.Int32 pendingCheck)
        {
            // Counts rooms whose sale_state is neither UnSold nor SoldOut. Rooms without a
            // sale_state key are counted neither here nor in pendingCheck.
            pendingVer =
                 roomList.Where(x => x.ContainsKey("sale_state") && x["sale_state"].ToString() != RoomSaleStateEnum.UnSold.Value && x["sale_state"].ToString() != RoomSaleStateEnum.SoldOut.Value).Count();
            // Every room needs room_status; a missing or null value makes ToString throw
            // NullReferenceException.
            roomRegistered =
                 roomList.Where(x => x["room_status"].ToString() == "C_H_28").Count();
            expectledDeparture =
                 roomList.Where(x => x["room_status"].ToString() == "C_H_32").Count();
            noCheckinLock =
                 roomList.Where(x => x["room_status"].ToString() == "C_H_46").Count();
            // Counts rooms with any status other than the three above, including statuses such as
            // C_H_37.
            residuary =
                 roomList.Where(x => x["room_status"].ToString() != "C_H_28" && x["room_status"].ToString() != "C_H_32" && x["room_status"].ToString() != "C_H_46").Count();
            // Counts UnSold rooms only. Together with pendingVer this covers every room that has a
            // sale_state other than SoldOut.
            pendingCheck =
                 roomList.Where(x => x.ContainsKey("sale_state") && x["sale_state"].ToString() == RoomSaleStateEnum.UnSold.Value).Count();
        }

        /// <summary>
        /// Supplies the parts of the let-rate formula described above; the division itself happens
        /// elsewhere. Every count first drops rooms without sale_state and rooms in the Locked,
        /// HallOpen, SoldOut, Maintenance or Internal sale states.
        /// </summary>
        private void totalLetRoomRateCounts(IEnumerable<Hashtable> roomList, out int totalRoomNum, out int registeredRoomNum, out int expletDepartureRoomNum, out int hourRegisteredRoomNum)
        {
            // Rentable rooms also exclude statuses C_H_37 and C_H_46. Those flagged IsSpecialDirty
            // "1" are then subtracted. For example, 10 rooms pass both filters and 2 are flagged,
            // giving 8. The null check lets rooms without the flag count as not flagged.
            totalRoomNum = roomList.Where(
                    x => (x.ContainsKey("sale_state")&&x["sale_state"].ToString() != RoomSaleStateEnum.Locked.Value&& x["sale_state"].ToString() != RoomSaleStateEnum.HallOpen.Value && x["sale_state"].ToString() != RoomSaleStateEnum.SoldOut.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Maintenance.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Internal.Value
                        )&&
                    x["room_status"].ToString() != "C_H_37"&& x["room_status"].ToString() != "C_H_46"&& x["room_status"].ToString() != "C_H_37").Count()-roomList.Where(
                    x => (x.ContainsKey("sale_state") && (x["sale_state"].ToString() != RoomSaleStateEnum.Locked.Value && x["sale_state"].ToString() != RoomSaleStateEnum.HallOpen.Value && x["sale_state"].ToString() != RoomSaleStateEnum.SoldOut.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Maintenance.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Internal.Value
                        )) &&
                    x["room_status"].ToString() != "C_H_37" && x["room_status"].ToString() != "C_H_46" && x["room_status"].ToString() != "C_H_37"&&x["IsSpecialDirty"] !=null && x["IsSpecialDirty"].ToString()=="1").Count();
            // Counts rooms whose room_status equals one of the nine listed RoomBusinessStatusEnum
            // values.
            registeredRoomNum = roomList.Where(
                    x => (x.ContainsKey("sale_state") && x["sale_state"].ToString() != RoomSaleStateEnum.Locked.Value && x["sale_state"].ToString() != RoomSaleStateEnum.HallOpen.Value && x["sale_state"].ToString() != RoomSaleStateEnum.SoldOut.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Maintenance.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Internal.Value
                        ) &&
                    (x["room_status"].ToString() == RoomBusinessStatusEnum.Using.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.WaitCheckIn.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.Stealing.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.Repair.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.ExpectedLeave.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.Waiting.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.Thief.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.Booking.Value
                    || x["room_status"].ToString() == RoomBusinessStatusEnum.Repairing.Value
                    )).Count();
            // Counts ExpectedLeave rooms whose hourRoomCount is "0". Any room that reaches this
            // test must carry hourRoomCount, or ToString throws.
            expletDepartureRoomNum = roomList.Where(
                    x => (x.ContainsKey("sale_state") && x["sale_state"].ToString() != RoomSaleStateEnum.Locked.Value && x["sale_state"].ToString() != RoomSaleStateEnum.HallOpen.Value && x["sale_state"].ToString() != RoomSaleStateEnum.SoldOut.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Maintenance.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Internal.Value
                        ) &&
                    (x["room_status"].ToString() == RoomBusinessStatusEnum.ExpectedLeave.Value && x["hourRoomCount"].ToString() == "0")).Count();
            // Counts rooms with hourRoomCount "1", whatever their room_status. Every room that
            // passes the sale-state filter must carry the key.
            hourRegisteredRoomNum = roomList.Where(
                    x => (x.ContainsKey("sale_state") && x["sale_state"].ToString() != RoomSaleStateEnum.Locked.Value && x["sale_state"].ToString() != RoomSaleStateEnum.HallOpen.Value && x["sale_state"].ToString() != RoomSaleStateEnum.SoldOut.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Maintenance.Value && x["sale_state"].ToString() != RoomSaleStateEnum.Internal.Value
                        ) &&
                    x["hourRoomCount"].ToString() == "1").Count();
        }
        /// <summary>
        /// Maps a status code to its CodeSimpleDesc.
        /// </summary>
        private string roomStatus(IEnumerable<THE> statusCodeList, String codeItem)
        {
            try
            {
                // When no entry matches, FirstOrDefault returns null and reading CodeSimpleDesc
                // throws. The catch turns that into the failure text.
                var tem = statusCodeList.FirstOrDefault(x => x.CodeCode == codeItem).CodeSimpleDesc;
                if (tem != null)
                {
                    return tem;
                }
                else
                {
                    // A matching entry with a null description falls back to this idle label.
                    return "空闲";
                }
            }
            catch (Exception e)
            {
                return "获取房间状态失败";
            }
        }

        /// <summary>
        /// 查询协议对应的房型价格
        /// </summary>
        /// <param name="typeCode">类型编码</param>
        /// <param name="customCode">公司编码</param>
        /// <param name="hotelCode">酒店编码</param>
        /// <param name="checkStandCode">入住类型</param>
        /// <param name="days">天数</param>
        /// <returns></returns>
        public string QueryRoomPriceByHotelCode(string typeCode, string customCode, string hotelCode, string checkStandCode, int days)
        {
            // Sums (first price times days plus first deposit) times room count over all room
            // types.
            decimal totalRoomTypeDeposit = 0;
            decimal deposit;
            List<RoomPriceCatalog> typeCatalogList = new List<RoomPriceCatalog>();
            // Shared by the lambda below. It gets a fresh instance on every pass before being
            // added, so the list entries are distinct.
            RoomPriceCatalog typeCatalog;
            // Starts from every room type of the hotel with its count from
            // QueryRoomTypeByHotelCode.
            SerializeHelper.Deserialize<List<RoomPriceCatalog>>(QueryRoomTypeByHotelCode(hotelCode)).ForEach(o =>
            {
                typeCatalog = new RoomPriceCatalog();
                typeCatalog.RoomTypeCode = o.RoomTypeCode;
                typeCatalog.RoomTypeCount = o.RoomTypeCount;
                // The room type row supplies RoomPrice. If the row is missing, RoomPrice stays 0.
                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = o.RoomTypeCode });
                if (RRoomTypeList.Count > 0)
                {
                    // FirstDeposit.Value throws InvalidOperationException when the column is null,
                    // and nothing in this method catches it.
                    typeCatalog.RoomPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().FirstDeposit.Value);
                }
                typeCatalogList.Add(typeCatalog);
            });
            // typeCode must be numeric. A value outside the four cases leaves RoomFirstPrice at 0
            // unless a scheme below sets it.
            switch ((TypeEnum)Convert.ToInt32(typeCode))
            {
                case TypeEnum.IndividualRate:
                    typeCatalogList.ForEach(
                        v =>
                        {
                            // For the individual rate, the price row is keyed by type code, hotel
                            // and room type. Without such a row, the room type's IndividualPrice
                            // is used.
                            var uRoomPriceArrayList = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(new TURoomPrice() { TypeCode = typeCode, HotelCode = hotelCode, RoomtypeCode = v.RoomTypeCode });
                            if (uRoomPriceArrayList.Count > 0)
                            {
                                v.RoomFirstPrice = Convert.ToDecimal(uRoomPriceArrayList[0]["first_deposit"]);
                            }
                            else
                            {
                                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                                if (RRoomTypeList.Count > 0)
                                {
                                    v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().IndividualPrice.Value);
                                }
                            }
                        });
                    break;
                // The membership rate uses the same price-row lookup and falls back to
                // MembersPrice.
                case TypeEnum.MembershipRate:
                    typeCatalogList.ForEach(
                        v =>
                        {
                            var uRoomPriceArrayList = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(new TURoomPrice() { TypeCode = typeCode, HotelCode = hotelCode, RoomtypeCode = v.RoomTypeCode });
                            if (uRoomPriceArrayList.Count > 0)
                            {
                                v.RoomFirstPrice = Convert.ToDecimal(uRoomPriceArrayList[0]["first_deposit"]);
                            }
                            else
                            {
                                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                                if (RRoomTypeList.Count > 0)
                                {
                                    v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().MembersPrice.Value);
                                }
                            }
                        });
                    break;
                // For the agreement rate, customCode is the protocol archive number, and the
                // fallback is AgreementPrice.
                case TypeEnum.AgreementRate:
                    typeCatalogList.ForEach(
                        v =>
                        {
                            var uProtocolPriceArrayList = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SearchUProtocolPrice(new TUProtocolPrice()
                            { ArchivesNo = customCode, HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                            if (uProtocolPriceArrayList.Count > 0)
                            {
                                v.RoomFirstPrice = Convert.ToDecimal(uProtocolPriceArrayList.First().FirstDeposit.Value);
                            }
                            else
                            {
                                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                                if (RRoomTypeList.Count > 0)
                                {
                                    v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().AgreementPrice.Value);
                                }
                            }
                        });
                    break;
                // For the mediator rate, customCode is the mediator code, and the fallback is
                // MediationPrice.
                case TypeEnum.MesaRate:
                    typeCatalogList.ForEach(
                        v =>
                        {
                            var uMedRakeBackPriceArrayList = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBack(
                                new TUMedRakeBack() { MediCode = customCode, HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                            if (uMedRakeBackPriceArrayList.Count > 0)
                            {
                                v.RoomFirstPrice = Convert.ToDecimal(uMedRakeBackPriceArrayList.First().FirstDeposit.Value);
                            }
                            else
                            {
                                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                                if (RRoomTypeList.Count > 0)
                                {
                                    v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().MediationPrice.Value);
                                }
                            }
                        });
                    break;
            }
            // If the check-in standard is an hour-room scheme for this hotel, its per-type deposit
            // replaces the rate-switch price. Types without an hour price get IndividualPrice, not
            // the rate-type price.
            if (BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom() { ZCode = checkStandCode, HotelCode = hotelCode }).Count > 0)
                typeCatalogList.ForEach(v =>
                {
                    var rHourRoomPriceArrayList = BusinessDataAccessFacade.BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice() { ZCode = checkStandCode, HotelCode = hotelCode, RoomCode = v.RoomTypeCode });
                    if (rHourRoomPriceArrayList.Count > 0)
                    {
                        v.RoomFirstPrice = Convert.ToDecimal(rHourRoomPriceArrayList.First().Deposit.Value);
                    }
                    else
                    {
                        var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                        if (RRoomTypeList.Count > 0)
                        {
                            v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().IndividualPrice.Value);
                        }
                    }
                });
            // Runs after the hour-room pass, so when checkStandCode matches both schemes, the
            // special-room price wins.
            if (BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom() { PlanCode = checkStandCode, HotelCode = hotelCode }).Count > 0)
                typeCatalogList.ForEach(v =>
                {
                    var rSpecialRoomPriceArrayList = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice()
                    { PlanCode = checkStandCode, HotelCode = hotelCode, RoomCode = v.RoomTypeCode });
                    if (rSpecialRoomPriceArrayList.Count > 0)
                    {
                        v.RoomFirstPrice = Convert.ToDecimal(rSpecialRoomPriceArrayList.First().Deposit.Value);
                    }
                    else
                    {
                        var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                        if (RRoomTypeList.Count > 0)
                        {
                            v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().IndividualPrice.Value);
                        }
                    }
                }
                );
            // For example, RoomFirstPrice 200, days 2, RoomPrice 100 and RoomTypeCount 3 give (400
            // + 100) times 3 = 1500. With days 0 only the first-deposit part remains.
            typeCatalogList.ForEach(k =>
            {
                deposit = (k.RoomFirstPrice * days + k.RoomPrice) * k.RoomTypeCount;
                totalRoomTypeDeposit += deposit;
            }
                );
            return totalRoomTypeDeposit.ToString();
        }
        #endregion

        #region 打印数据
        /// <summary>
        /// 退房打印行政单
        /// </summary>
        /// <param name="getParameter"></param>
        /// <returns></returns>
        public string PrintToCheckOut(string getParameter)
        {
            // Checkout printing uses the change-room template and content unchanged.
            return PrintToChangeRoom(getParameter);
        }

        /// <summary>
        /// 换房打印行政单
        /// </summary>
        /// <param name="getParameter"></param>
        /// <returns></returns>
        public string PrintToChangeRoom(string getParameter)
        {
            // Template model for the change-room print type on the current business date.
            PrintDocumentS printDocument = PrintDocumentHelper.GetModel<PrintDocumentS>((int)EmPrintTemplateType.ChangeRoomPrint, HDateTimeInfo.BizDate());
            // getParameter is serialized and read back as THInvoiceOption, and its
            // GradeMemberCount is re-read the same way as the print model. The same string must
            // also parse as a long for the goods-out query, or long.Parse throws.
            var des = SerializeHelper.Deserialize<THInvoiceOption>(SerializeHelper.Serialize(getParameter));
            var obj = des.GradeMemberCount;
            var printmodel = SerializeHelper.Deserialize<PrintModelS>(SerializeHelper.Serialize(obj));
            // Holds the printed goods lines and the negated total.
            GoodsInPrintModelS printmodelS = new GoodsInPrintModelS();
            List<string> relatedNoList = new List<string>();
            decimal sum = 0;
            // Looks up goods-out bills related to the number in getParameter, for module F, in
            // Checkout state and in the current user's hotel. A null result skips the loop, and
            // the print shows no lines with a total of 0.
            BusinessDataAccessFacade.BusinessFacade.TwGoodsOutBusiness.SearchTwGoodsOut(new TWGoodsOut() { RelatedNo = long.Parse(getParameter), ModuleCode = (int)ModuleCodeEnums.F, State = (int)BillStateEnum.Checkout, HotelCode = HUserInfo.HotelCode })?.ToList().ForEach(x => {
                BusinessDataAccessFacade.BusinessFacade.TwGoodsOutDetailBusiness.SearchTwGoodsOutDetail(new TWGoodsOutDetail() { OutCode = x.OutCode})?.ToList().ForEach(a => 
                {
                    if (a != null)
                    {
                        // Null details and zero-quantity lines are left off the print and the
                        // total.
                        if (a.OutNum != 0)
                        {
                        BillInfoS billInfoS = new BillInfoS();
                        // The goods record must exist; otherwise FirstOrDefault yields null and
                        // reading GoodsTitle throws.
                        billInfoS.GoodsName = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchTwGoods(new TWGoods() { GoodsCode = a.GoodsCode }).FirstOrDefault().GoodsTitle;
                        billInfoS.GoodsCount = a.OutNum.ToString();
                        billInfoS.InPrice = a.OutPrice.ToString();
                            // The line total is price times quantity rounded to 2 places, with a
                            // null price read as 0. For example, price 12.5 and quantity 3 give
                            // 37.5.
                            billInfoS.TotalPrice = Math.Round(((a.OutPrice ?? 0) * (decimal)(double)a.OutNum), 2).ToString();
                        printmodelS.GoodsList.Add(billInfoS);
                            // Adds one OutCode per printed line, so a bill with several lines
                            // repeats its code in the report id.
                            relatedNoList.Add(a.OutCode.ToString());
                            // The running total is kept unrounded; it is rounded only where it is
                            // printed.
                            sum = sum + ((a.OutPrice ?? 0) * (decimal)(double)a.OutNum);
                        }

                    }
                
                }
                );
            }
                    );
            // The codes are appended to the template's report id. For example, id R with codes 7
            // and 7 becomes "R/7,7".
            printDocument.PReportID = printDocument.PReportID + "/" + string.Join(",", relatedNoList);
            printDocument.PDocumentName = "本单在输出时的费用总计:" + Math.Round(sum, 2);
            // The sender field takes the print model's StandardCode.
            printDocument.From = printmodel.StandardCode;
            // The result info stores the total negated.
            printmodelS.GerneralResultInfo.current = (-sum).ToString();
            // The goods block is attached to the deserialized print model, which then becomes
            // OtherData.
            printmodel.GoodList = new List<PrintModelS>() { printmodelS };
            printDocument.PrintDataSourceType = PrintDataSourceType.MELREVIO;
            printDocument.OtherData = printmodel;
            printDocument.PrintDocumentType = PrintDocumentType.Pdf;
            printDocument.PrintTimes = 1;
            return SerializeHelper.Serialize(printDocument);
        }

        /// <summary>
        /// 换房房租打印行政单
        /// </summary>
        /// <param name="getParameter"></param>
        /// <returns></returns>
        public string PrintDepositForChangeRoom(string getParameter)
        {
            // Deposit-for-change-room template for the business date.
            PrintDocumentS printDocument = PrintDocumentHelper.GetModel<PrintDocumentS>((int)EmPrintTemplateType.DepositForChangeRoomPrint, HDateTimeInfo.BizDate());
            var des = SerializeHelper.Deserialize<THInvoiceOption>(SerializeHelper.Serialize(getParameter));
            var obj = des.GradeMemberCount;
            var obj1 = des.Parache2;
            var printmodel = SerializeHelper.Deserialize<PrintModelS>(SerializeHelper.Serialize(obj));
            // Parache2 of the same deserialized option supplies a second print model. First throws
            // when Parache2 is empty.
            PrintModelS printmodelS = SerializeHelper.Deserialize<PrintModelS>(SerializeHelper.Serialize(obj1.First()));
            printDocument.PDocumentName = " ";
            // Joins both StandardCode values with slashes after turning their spaces into slashes.
            // For example, "A B" and "C" give "A/B/C".
            printDocument.From = printmodel.StandardCode.Replace(" ", "/") + "/" + printmodelS.StandardCode.Replace(" ", "/");
            // The option's BillState becomes the document number.
            printDocument.PDocumentNo = des.BillState;
            printDocument.PrintDataSourceType = PrintDataSourceType.MELREVIO;
            printDocument.OtherData = printmodel;
            printDocument.PrintDocumentType = PrintDocumentType.A4;
            printDocument.PrintTimes = 1;
            return SerializeHelper.Serialize(printDocument);
        }

        /// <summary>
        /// 前台明细-通用输出单-住房出品
        /// </summary>
        /// <param name="isRoomALL">是否房租类账目</param>
        /// <param name="sort">账目分类</param>
        /// <param name="relatednoList">账目帐单号列表</param>
        /// <returns></returns>
        public void UpdateINVtoPrint(string isRoomALL, string sort, List<string> relatednoList)
        {
            // The update always writes the AccountIsRentall flag that was passed in.
            var model = new THINV { AccountIsRentall = isRoomALL};
            List<string> outcodeList = new List<string>();
            // For rent entries the account sort is also written and the list is passed once.
            // Otherwise outcodeList refers to the same list, so the concatenation below holds each
            // number twice.
            if (isRoomALL == "1")
            {
                model.AccountSort = Convert.ToInt32(sort);
            }
            else
            {
                outcodeList = relatednoList;
            }
            // UpdateHAC applies the fields set on the model to the account rows named by the
            // combined list.
            BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAC(model, relatednoList.Concat(outcodeList).ToList());
        }

        /// <summary>
        /// 团队调账
        /// </summary>
        /// <param name="getParameter"></param>
        /// <returns></returns>
        public string PrintToAdjustment(string getParameter)
        {
            // The group adjustment print carries the raw parameter in Parache2 and attaches no
            // model data.
            PrintDocumentS printDocument = PrintDocumentHelper.GetModel<PrintDocumentS>((int)EmPrintTemplateType.GroupPrint, HDateTimeInfo.BizDate());
            printDocument.Parache2 = getParameter;
            printDocument.PDocumentName = "团队调账";
            printDocument.PrintDataSourceType = PrintDataSourceType.MELREVIO;
            printDocument.OtherData = null;
            printDocument.PrintDocumentType = PrintDocumentType.A4;
            printDocument.PrintTimes = 1;
            return SerializeHelper.Serialize(printDocument);
        }

        /// <summary>
        /// 交押金
        /// </summary>
        /// <param name="getParameter"></param>
        /// <returns></returns>
        public string PrintToPayDeposit(string getParameter)
        {
            // tag is one more than the number of comma-separated parts. A value with no comma
            // gives 2 and two copies. Any comma gives 3 or more and falls to the three-copy
            // default.
            int tag = getParameter.Split(',').Length + 1;
            // The option's NameValuePair becomes the print model, and its HotelPhone labels the
            // sender.
            var des = SerializeHelper.Deserialize<THInvoiceOption>(SerializeHelper.Serialize(getParameter));
            var obj = des.NameValuePair;
            var printmodel = SerializeHelper.Deserialize<PrintModelS>(SerializeHelper.Serialize(obj));

            // Every case builds the same document; the cases differ only in how many copies are
            // serialized.
            switch (tag)
            {
                case 1:
                    {

                        PrintDocumentS printDocument = PrintDocumentHelper.GetModel<PrintDocumentS>((int)EmPrintTemplateType.MoneyGetPrint, HDateTimeInfo.BizDate());
                        printDocument.PDocumentName = "交押金";
                        printDocument.From = printmodel.HotelPhone + "(总台)";
                        printDocument.Parache2 = getParameter;
                        printDocument.PrintDataSourceType = PrintDataSourceType.MELREVIO;
                        printDocument.OtherData = printmodel;
                        printDocument.PrintDocumentType = PrintDocumentType.Pdf;
                        printDocument.PrintTimes = 1;
                        return SerializeHelper.Serialize(printDocument);
                    }
                case 2:
                    {
                        PrintDocumentS printDocument = PrintDocumentHelper.GetModel<PrintDocumentS>((int)EmPrintTemplateType.MoneyGetPrint, HDateTimeInfo.BizDate());
                        printDocument.PDocumentName = "交押金";
                        printDocument.From = printmodel.HotelPhone + "(总台)";
                        printDocument.Parache2 = getParameter;
                        printDocument.PrintDataSourceType = PrintDataSourceType.MELREVIO;
                        printDocument.OtherData = printmodel;
                        printDocument.PrintDocumentType = PrintDocumentType.Pdf;
                        printDocument.PrintTimes = 1;
                        // The same document instance appears twice in the serialized array.
                        return SerializeHelper.Serialize(new  PrintDocumentS[] { printDocument,printDocument});
                    }
                default:
                    {
                        PrintDocumentS printDocument = PrintDocumentHelper.GetModel<PrintDocumentS>((int)EmPrintTemplateType.MoneyGetPrint, HDateTimeInfo.BizDate());
                        printDocument.PDocumentName = "交押金";
                        printDocument.From = printmodel.HotelPhone + "(总台)";
                        printDocument.Parache2 = getParameter;
                        printDocument.PrintDataSourceType = PrintDataSourceType.MELREVIO;
                        printDocument.OtherData = printmodel;
                        printDocument.PrintDocumentType = PrintDocumentType.Pdf;
                        printDocument.PrintTimes = 1;
                        // Three references to one instance are serialized as three copies.
                        return SerializeHelper.Serialize(new PrintDocumentS[] { printDocument, printDocument, printDocument});
                    }
            }

        }
        #endregion

        #region 前台引用方法
        /// <summary>
        /// 已预订待确定
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetReserveData(string getParameter)
        {
            // Exceptions become exception JSON. The plain strings "2" and "-1" below are status
            // answers, not data.
            try
            {
                SqlWhere sqlWhere = SerializeHelper.Deserialize<SqlWhere>(getParameter);
                Hashtable ht = SplitSqlParam(sqlWhere);
                var orderList = ht["where"].ToString();
                var orderHotelCode = ht["hotelCode"].ToString();
                // Drops the room-type LIKE clause, as the catalog query does.
                var match = System.Text.RegularExpressions.Regex.Replace(orderList, @"room_type_code like N'%(.+)%'", "");
                var hashQuery = new Hashtable() { { "where", match }, { "hotelCode", orderHotelCode } };
                // If ProcessOrder answers "0" for this hotel, the method stops here and returns
                // "2".
                var orderFlag = BusinessDataAccessFacade.BusinessFacade.RoomOrderBusiness.ProcessOrder(orderHotelCode);
                if (orderFlag == "0")
                {
                    return "2";
                }
                var roomDetailDynamicList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.QueryRoomDetail(hashQuery, int.Parse(ht["page"].ToString()), int.Parse(ht["rows"].ToString()), ht["sortColumns"].ToString());
                // Returns "-1" when there are no reservation rows on this page.
                if (roomDetailDynamicList.Count == 0)
                {
                    return "-1";
                }
                var typeCatalogList = new List<RoomPriceCatalog>();
                // Each row needs type_code, hotel_code, room_type_code, nights and standard_code;
                // a null archives_no is passed as empty. typeCatalogList is reassigned on every
                // row, so the returned TypeCataLogList is the one priced for the last row.
                foreach (var roomDetail in roomDetailDynamicList)
                {
                    int typeCode = Convert.ToInt32(roomDetail["type_code"]);
                    typeCatalogList = RoomPriceAnalysis(typeCode, roomDetail["archives_no"] == null ? "" : roomDetail["archives_no"].ToString(), roomDetail["hotel_code"].ToString(), roomDetail["room_type_code"].ToString(), Convert.ToInt32(roomDetail["nights"]), Convert.ToInt32(roomDetail["standard_code"]));
                }
                return SerializeHelper.Serialize(new Dictionary<string, object>()
                {
                    ["TypeCataLogList"] = typeCatalogList,
                    ["RoomList"] = roomDetailDynamicList
                });

            }
            catch (Exception error)
            {
                return SerializeHelper.FormatExceptionJson(error.Message);
            }
        }

        /// <summary>
        /// 办理入住[房型维度] 获取预约内容信息
        /// </summary>
        /// <param name="getParameter"></param>
        /// <returns></returns>
        public string GetReserveDataByRoomType(string getParameter)
        {
            // Unlike GetReserveData, this method has no try/catch, so parse and lookup failures
            // reach the caller.
            SqlWhere sqlWhere = SerializeHelper.Deserialize<SqlWhere>(getParameter);
            Hashtable ht = SplitSqlParam(sqlWhere);
            var orderList = ht["where"].ToString();
            var orderHotelCode = ht["hotelCode"].ToString();
            var match = System.Text.RegularExpressions.Regex.Replace(orderList, @"room_type_code like N'%(.+)%'", "");
            var hashQuery = new Hashtable() { { "where", match }, { "hotelCode", orderHotelCode } };
            // Returns "2" when ProcessOrder answers "0" for this hotel, and "-1" when the page has
            // no rows.
            var orderFlag = BusinessDataAccessFacade.BusinessFacade.RoomOrderBusiness.ProcessOrder(orderHotelCode);
            if (orderFlag == "0")
            {
                return "2";
            }
            var typeCatalogList = new List<RoomPriceCatalog>();
            var roomTypeDetailDynamicList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.QueryRoomTypeDetailForRegister(hashQuery, int.Parse(ht["page"].ToString()), int.Parse(ht["rows"].ToString()), ht["sortColumns"].ToString());
            if (roomTypeDetailDynamicList.Count == 0)
            {
                return "-1";
            }
            foreach (var roomDetail in roomTypeDetailDynamicList)
            {
                // Convert.ToInt32 turns the null from a missing key into 0, so an absent customer
                // or media code reads as 0.
                int typeCode = Convert.ToInt32(roomDetail["type_code"]),
                    customercode = Convert.ToInt32(roomDetail["MELREVIO_CustomerCode"]),
                    mediacode =Convert.ToInt32( roomDetail["MELREVIO_MediaCode"]);
                // Type 1 is priced with the customer code. Other types use the media code unless
                // it is 0, in which case they use the customer code. For example, type 3 with
                // customer 12 and media 0 passes "12", while media 8 passes "8". Only the last
                // row's list is returned.
                typeCatalogList = typeCode == 1 ? RoomPriceAnalysis(typeCode, customercode.ToString(), roomDetail["hotel_code"].ToString(), roomDetail["room_type_code"].ToString(), Convert.ToInt32(roomDetail["nights"]), Convert.ToInt32(roomDetail["standard_code"]))
                    : mediacode.ToString() == "0" ? RoomPriceAnalysis(typeCode, customercode.ToString(), roomDetail["hotel_code"].ToString(), roomDetail["room_type_code"].ToString(), Convert.ToInt32(roomDetail["nights"]), Convert.ToInt32(roomDetail["standard_code"]))
                    : RoomPriceAnalysis(typeCode, mediacode.ToString(), roomDetail["hotel_code"].ToString(), roomDetail["room_type_code"].ToString(), Convert.ToInt32(roomDetail["nights"]), Convert.ToInt32(roomDetail["standard_code"]));
            }
            return SerializeHelper.Serialize(new Dictionary<string, object>()
            {
                ["TypeCataLogList"] = typeCatalogList,
                ["RoomList"] = roomTypeDetailDynamicList
            });

        }

        /// <summary>
        /// 查询房型信息
        /// </summary>
        /// <param name="typeCode">类型编号</param>
        /// <param name="customCode">档案编号</param>
        /// <param name="hotelCode">酒店编号</param>
        /// <param name="roomTypeCode">房型编号</param>
        /// <param name="days">天数</param>
        /// <param name="checkStandCode">入住方式</param>
        /// <returns></returns>
        public List<RoomPriceCatalog> RoomPriceAnalysis(int typeCode, string customCode, string hotelCode, string roomTypeCode, int days, int checkStandCode)
        {
            // Builds one catalog entry for a single room type and reprices it by rate type and
            // check-in standard.
            string typeCode2 = typeCode.ToString();
            List<RoomPriceCatalog> typeCatalogList = new List<RoomPriceCatalog>();
            // SearchByKey must find the room type; a null result throws on the property reads
            // below.
            TRRoomType roomNum = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchByKey(new TRRoomType() { RoomTypeCode = roomTypeCode.ToString(), HotelCode = hotelCode });
            // The starting price is the room type's FirstDeposit. The individual rate and any
            // unmatched type keep it, because the switch has no case for them.
            RoomPriceCatalog item = new RoomPriceCatalog()
            {
                RoomFirstPrice = Convert.ToDecimal(roomNum.FirstDeposit),
                RoomName = roomNum.RoomTypeTitle,
                RoomTypeCode = Convert.ToString(roomNum.RoomTypeCode),
                RoomTypeCount = 1
            };
            typeCatalogList.Add(item);
            switch ((TypeEnum)typeCode)
            {
                // When no price row exists, the membership rate falls back to IndividualPrice
                // here.
                case TypeEnum.MembershipRate:
                    typeCatalogList.ForEach(
                        v =>
                        {
                            var uRoomPriceArrayList = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(new TURoomPrice() { TypeCode = typeCode2, HotelCode = hotelCode, RoomtypeCode = v.RoomTypeCode });
                            if (uRoomPriceArrayList.Count > 0)
                            {
                                v.RoomFirstPrice = Convert.ToDecimal(uRoomPriceArrayList[0]["first_deposit"]);
                            }
                            else
                            {
                                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                                if (RRoomTypeList.Count > 0)
                                {
                                    v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().IndividualPrice.Value);
                                }
                            }
                        });
                    break;
                case TypeEnum.AgreementRate:
                    typeCatalogList.ForEach(
                        v =>
                        {
                            // For the agreement rate, customCode is the protocol archive number,
                            // and the fallback is AgreementPrice.
                            var uProtocolPriceArrayList = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SearchUProtocolPrice(new TUProtocolPrice()
                            { ArchivesNo = customCode, HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                            if (uProtocolPriceArrayList.Count > 0)
                            {
                                v.RoomFirstPrice = Convert.ToDecimal(uProtocolPriceArrayList.First().FirstDeposit.Value);
                            }
                            else
                            {
                                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                                if (RRoomTypeList.Count > 0)
                                {
                                    v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().AgreementPrice.Value);
                                }
                            }
                        });
                    break;
                case TypeEnum.MesaRate:
                    typeCatalogList.ForEach(
                        v =>
                        {
                            // For the mediator rate, customCode is the mediator code, and the
                            // fallback is MediationPrice.
                            var uMedRakeBackPriceArrayList = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBack(
                                new TUMedRakeBack() { MediCode = customCode, HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                            if (uMedRakeBackPriceArrayList.Count > 0)
                            {
                                v.RoomFirstPrice = Convert.ToDecimal(uMedRakeBackPriceArrayList.First().FirstDeposit.Value);
                            }
                            else
                            {
                                var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                                if (RRoomTypeList.Count > 0)
                                {
                                    v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().MediationPrice.Value);
                                }
                            }
                        });
                    break;
            }
            // The hour-room and special-room schemes then override in that order, as in
            // QueryRoomPriceByHotelCode, with checkStandCode converted to text.
            if (BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom() { ZCode = checkStandCode.ToString(), HotelCode = hotelCode }).Count > 0)
                typeCatalogList.ForEach(v =>
                {
                    var rHourRoomPriceArrayList = BusinessDataAccessFacade.BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice() { ZCode = checkStandCode.ToString(), HotelCode = hotelCode, RoomCode = v.RoomTypeCode });
                    if (rHourRoomPriceArrayList.Count > 0)
                    {
                        v.RoomFirstPrice = Convert.ToDecimal(rHourRoomPriceArrayList.First().Deposit.Value);
                    }
                    else
                    {
                        var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                        if (RRoomTypeList.Count > 0)
                        {
                            v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().IndividualPrice.Value);
                        }
                    }
                });
            // The special-room pass runs last, so its price wins when both schemes match.
            if (BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom() { PlanCode = checkStandCode.ToString(), HotelCode = hotelCode }).Count > 0)
                typeCatalogList.ForEach(v =>
                {
                    var rSpecialRoomPriceArrayList = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice()
                    { PlanCode = checkStandCode.ToString(), HotelCode = hotelCode, RoomCode = v.RoomTypeCode });
                    if (rSpecialRoomPriceArrayList.Count > 0)
                    {
                        v.RoomFirstPrice = Convert.ToDecimal(rSpecialRoomPriceArrayList.First().Deposit.Value);
                    }
                    else
                    {
                        var RRoomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = v.RoomTypeCode });
                        if (RRoomTypeList.Count > 0)
                        {
                            v.RoomFirstPrice = Convert.ToDecimal(RRoomTypeList.FirstOrDefault().IndividualPrice.Value);
                        }
                    }
                }
                );
            // The list always has exactly one entry, with RoomTypeCount 1.
            return typeCatalogList;
        }
        #endregion
    }
}
