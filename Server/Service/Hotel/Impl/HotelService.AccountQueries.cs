/*
 * Runs the hotel service's account-ledger queries and the checkout of a channel reservation. Most
 * queries take the hotel code from the current user, fetch ledger rows through BusinessFacade, and
 * then add display fields to each row Hashtable in place. Those fields are a guest name and market
 * type found in team, reservation, order or history records, and names for the operator, payment
 * method, business type and default warehouse. The checkout path builds a payload from history
 * stays and the amount from GetOrderPrice, then hands it to QuhuhuOrder.CheckOut. The query
 * methods rethrow failures as a new Exception that carries only the message, while the checkout
 * returns the message as its result.
 */
using BusinessDataAccessFacade;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.System;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.Core.Context;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web.Script.Serialization;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    //实现服务接口IHotelService
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {


        #region IHAccounts 成员
     
       
        /// <summary>
        /// Sends one payload that holds every stay in orderList inside a single OrderList entry.
        /// Only the send is inside the try. Failures in the lookups before it propagate as
        /// exceptions, while a failure in the send comes back to the caller as an ordinary string.
        /// </summary>
        public String QunarOrderCheckOut(List<TUHistoryOrder> orderList , TUReserve tuReserve)
        {
            var hotelCode = User.GetUser().HotelCode;
            // First() throws InvalidOperationException when no hotel record matches the current
            // user's hotel code.
            var qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode}).First().QlyHotelCode;
            Dictionary<String, Object> resultMap = new Dictionary<string, object>();
            QunarCheckOrderModel checkOrderModel = new QunarCheckOrderModel();
            checkOrderModel.hotelNo = qlyHotelCode;
            checkOrderModel.operatorGuid = User.GetUser().UserId;
            checkOrderModel.operatorName = User.GetUser().Name;
            checkOrderModel.channelOrderNo = tuReserve.ThirdOrderNo;
            checkOrderModel.channelCode = tuReserve.Channel;
            // The price comes from the ledger entries of the reservation's own order number, not
            // from the stays passed in orderList.
            checkOrderModel.orderPrice = GetOrderPrice(tuReserve.OrderNo);
            checkOrderModel.customerName = tuReserve.Name;
            checkOrderModel.contactorName = tuReserve.Name;
            checkOrderModel.contactTelNo = tuReserve.Mobile;     
            // The room type comes from the first reserved room of the main order only, and First()
            // throws if the reservation has no rooms.
            var tUReserveRoom = BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom() { MainOrderNo = tuReserve.OrderNo }).First();
            checkOrderModel.phyRoomTypeCode = tUReserveRoom.RoomtypeCode;
            JavaScriptSerializer json = new JavaScriptSerializer();
            List<OrderList> orderlist = new List<OrderList>();
            List<String> orderNos = new List<String>();
            OrderList order = new OrderList();
            List<StayList> staylist = new List<StayList>();
            foreach (var item in orderList)
            {
                orderNos.Add(item.CheckInno);
                StayList stay = new StayList();
                stay.guestName = item.Name;
                // CheckIntime and OutTime are nullable, and .Value throws
                // InvalidOperationException if either is null, so every stay passed in must
                // already have both times set.
                stay.realCheckInTime = item.CheckIntime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                stay.realCheckOutTime = item.OutTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                stay.phyRoomTypeCode = item.Roomtypecode;
                stay.roomNo = item.RoomCode;
                stay.stayStatus = "03";
                stay.remark = item.Remark;
                staylist.Add(stay);
            }
            order.stayList = staylist;               
            // The check-in numbers are joined with commas, so stays A1 and A2 are sent as the
            // single order number "A1,A2".
            order.orderNo = string.Join(",", orderNos.ToArray());
            orderlist.Add(order);
            checkOrderModel.orderList = orderlist;
            try
            {
                QuhuhuOrder quhuhu = new QuhuhuOrder();
                return quhuhu.CheckOut(checkOrderModel);
            }
            catch (Exception e)
            {
                // The error is logged and its message is returned as the method's result instead
                // of being thrown.
                log.Error("去呼呼入住接口对接异常:" + e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// Adds the room-charge entries (YW-SR-FF) and the consumption entries (YW-SR-XF) recorded
        /// against relaCode and returns the total as a string. For example, entries of 200 and 100
        /// plus a consumption of 45 give "345". With no entries, the result is "0".
        /// </summary>
        public String GetOrderPrice(string relaCode)
        {
            String orderPrice = "0";
            List<THAccounts> cashlist = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { RelaCode = relaCode, BusinessTypeLike = "YW-SR-FF" });
            // A null Money counts as zero so that one missing amount does not stop the sum, and
            // Sum over an empty list gives 0.
            Decimal cashPrice = cashlist.Sum(cc => cc.Money == null ? 0 : cc.Money.Value);
            List<THAccounts> zizhifulist = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { RelaCode = relaCode, BusinessTypeLike = "YW-SR-XF" });
            Decimal zizhifuPrice = zizhifulist.Sum(cc => cc.Money == null ? 0 : cc.Money.Value);
            orderPrice = (cashPrice + zizhifuPrice).ToString();
            return orderPrice;
        }

        /// <summary>
        /// Fills HotelCode only when the caller left it null and a user is logged in. Otherwise the
        /// filter goes through unchanged, so a caller-supplied hotel code is respected. The
        /// caller's filter object is modified.
        /// </summary>
        public List<THAccounts> SearchHAccounts(THAccounts hAccounts)
        {
            try
            {
                if (hAccounts.HotelCode == null && User.GetUser() != null)
                {
                    string hotelCode = User.GetUser().HotelCode;
                    hAccounts.HotelCode = hotelCode;
                }
                return BusinessFacade.HAccountsBusiness.SearchHAccounts(hAccounts);
            }
            catch (Exception r)
            {
                // Rewrapping keeps only the message, so callers see a plain Exception without the
                // original type or stack trace.
                throw new Exception(r.Message);
            }
        }

        //查询房控账
        public List<THAccounts> QueryConRoomTHAccounts(THAccounts hAccounts)
        {
            try
            {
                // Unlike SearchHAccounts, this does not check for a logged-in user, so a missing
                // session throws NullReferenceException here, and the catch rewraps it.
                if (hAccounts.HotelCode == null)
                {
                    string hotelCode = User.GetUser().HotelCode;
                    hAccounts.HotelCode = hotelCode;
                }
                return BusinessFacade.HAccountsBusiness.SearchHAccounts(hAccounts);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Always replaces HotelCode with the current user's hotel code. With a pageUtil, the query
        /// runs twice, once paged for the rows and once unpaged only to count them. Without one, it
        /// runs once unpaged and no total is set.
        /// </summary>
        public Page<Hashtable> QueryHAccountsByBusinessTypePage(THAccounts hAccounts, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> pages = new Page<Hashtable>();
                string hotelCode = User.GetUser().HotelCode;
                hAccounts.HotelCode = hotelCode;
                IList<Hashtable> result = BusinessFacade.HAccountsBusiness.QueryHAccountsByBusinessType(hAccounts, pageUtil);
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessFacade.HAccountsBusiness.QueryHAccountsByBusinessType(hAccounts, null).Count);
                }
                pages.List = result;
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception r)
            {
                throw new Exception(r.Message);
            }
        }

        /// <summary>
        /// Returns one page of ledger rows grouped by order. Each row gets name, marketType and the
        /// shift summary columns. When hAccounts.Name is set, the filtering and paging happen in
        /// memory after that enrichment.
        /// </summary>
        public Page<Hashtable> QueryHAccountsByOrderPage(THAccounts hAccounts, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> pages = new Page<Hashtable>();
                string hotelCode = User.GetUser().HotelCode;
                hAccounts.HotelCode = hotelCode;
                // A name filter turns off paging in the data layer, because guest names are only
                // known after the enrichment below. The whole result is fetched and then paged at
                // the end.
                IList<Hashtable> result = BusinessFacade.HAccountsBusiness.QueryHAccountsByOrder(hAccounts, string.IsNullOrEmpty(hAccounts.Name) ? pageUtil : null);
                if (pageUtil != null)
                {
                    // This total covers every row that is not filtered by name. When a name filter
                    // applies, the total is overwritten further down.
                    pageUtil.setTotalCount(BusinessFacade.HAccountsBusiness.QueryHAccountsByOrder(hAccounts, null).Count);
                }
                for (int i = 0; i < result.Count; i++)
                {
                    string name = "";
                    string marketType = "";
                    // A missing or null column becomes "" so that the string comparisons below
                    // never see null.
                    string orderNo = result[i]["no"] == null ? "" : result[i]["no"].ToString();
                    string inState = result[i]["inState"] == null ? "" : result[i]["inState"].ToString();
                    string invoicState = result[i]["invoicState"] == null ? "" : result[i]["invoicState"].ToString();
                    string mainMark = result[i]["mainMark"] == null ? "" : result[i]["mainMark"].ToString();
                    string relaCode = result[i]["relaCode"] == null ? "" : result[i]["relaCode"].ToString();
                    string shiftNo = result[i]["shiftNo"] == null ? "" : result[i]["shiftNo"].ToString();
                    // The name sources run in order, and each later match overwrites an earlier
                    // one: team when mainMark is "1", then another order of the same linked group
                    // when invoicState is "2", then the inState switch. For example, a team master
                    // row with inState "3" ends up with the order's name, not the team's name.
                    if (mainMark == "1")
                    {
                        List<TUTeam> utList = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { RelaCode = orderNo });
                        if (utList.Count > 0)
                        {
                            name = utList.First().TeamName;
                            marketType = utList.First().MarketType;
                        }
                    }
                    if (invoicState == "2")
                    {
                        //先判读是在住还是有预订单
                        //有预定单 根据  relacode 和  OrderNo 

                        List<TUOrderRela> relaList = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { RelaCode = relaCode });
                        // Drops the row's own order so that the name comes from the first other
                        // order that shares the relaCode.
                        relaList.RemoveAll(x => x.OrderNo == orderNo);
                        if (relaList.Count > 0)
                        {
                            //查询客史档案
                            List<TUHistoryOrder> ouList = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno = relaList.First().OrderNo });
                            if (ouList.Count > 0)
                            {
                                name = ouList.First().Name;
                                marketType = ouList.First().MarketType;
                            }
                        }
                    }
                    // inState picks the source: "2" the reservation, "3" the current order, "4"
                    // and "6" the history archive, and "5" fixed walk-in labels. Any other value,
                    // or an empty lookup, keeps the name set earlier or "".
                    switch (inState)
                    {
                        case "2":
                            List<TUReserve> resList = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = orderNo });
                            if (resList.Count > 0)
                            {
                                name = resList.First().Name;
                                marketType = resList.First().MarketType;
                            }
                            break;

                        case "3":
                            List<TUOrder> orderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = orderNo });
                            if (orderList.Count > 0)
                            {
                                name = orderList.First().Name;
                                marketType = orderList.First().MarketType;
                            }
                            break;

                        case "4":
                            List<TUHistoryOrder> hOrderList = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno = orderNo });
                            if (hOrderList.Count > 0)
                            {
                                name = hOrderList.First().Name;
                                marketType = hOrderList.First().MarketType;
                            }
                            break;

                        case "5":
                            name = "临客";
                            marketType = "散客";
                            break;

                        case "6":
                            List<TUHistoryOrder> hisOrderList = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno = orderNo });
                            if (hisOrderList.Count > 0)
                            {
                                name = hisOrderList.First().Name;
                                marketType = hisOrderList.First().MarketType;
                            }
                            break;
                    }
                    // Hashtable.Add throws ArgumentException when the key already exists, so the
                    // query rows must not already contain name, marketType or the summary keys
                    // added below.
                    result[i].Add("name", name);
                    result[i].Add("marketType", marketType);

                    THAccounts thA = new THAccounts()
                    {
                        No = orderNo,
                        HotelCode = hotelCode,
                        ClassNo = shiftNo
                    };
                    // Runs one summary query for each row, keyed by order number, hotel and the
                    // row's shift number. A page of N rows therefore adds N queries on top of the
                    // name lookups.
                    IList<Hashtable> sumList = BusinessFacade.HAccountsBusiness.QueryShiftAccountsByOrderSummary(thA);

                    float? ff = 0, kfb = 0, qt = 0, xj = 0, sk = 0, hy = 0, gz = 0, jsqt = 0;

                    // Summary columns are copied only when a summary row exists. A row without one
                    // has none of the keys ff through jsqt, and reading a missing key from a
                    // Hashtable gives null.
                    if (sumList != null && sumList.Count > 0)
                    {
                        ff = Convert.ToSingle(sumList[0]["ff"]);
                        kfb = Convert.ToSingle(sumList[0]["kfb"]);
                        qt = Convert.ToSingle(sumList[0]["qt"]);
                        xj = Convert.ToSingle(sumList[0]["xj"]);
                        sk = Convert.ToSingle(sumList[0]["sk"]);
                        hy = Convert.ToSingle(sumList[0]["hy"]);
                        gz = Convert.ToSingle(sumList[0]["gz"]);
                        jsqt = Convert.ToSingle(sumList[0]["jsqt"]);

                        result[i].Add("ff", sumList[0]["ff"]);
                        result[i].Add("kfb", sumList[0]["kfb"]);
                        result[i].Add("qt", sumList[0]["qt"]);
                        result[i].Add("xj", sumList[0]["xj"]);
                        result[i].Add("sk", sumList[0]["sk"]);
                        result[i].Add("hy", sumList[0]["hy"]);
                        result[i].Add("gz", sumList[0]["gz"]);
                        result[i].Add("jsqt", sumList[0]["jsqt"]);
                    }
                }

                // The name filter is a case-sensitive substring match on the enriched name, so
                // rows whose name resolved to "" never match a non-empty filter.
                string nameCondition = hAccounts.Name ?? "";
                IList<Hashtable> bList = result;
                if (nameCondition != "")
                {
                    bList = result.Where(x => x["name"].ToString().Contains(nameCondition)).ToList();
                    if (pageUtil != null)
                    {
                        pageUtil.setTotalCount(bList.Count);
                        // PageIndex starts at 1. For example, PageIndex 2 with Pagesize 20 skips
                        // the first 20 filtered rows and takes the next 20. Without a pageUtil,
                        // every filtered row is returned.
                        bList = bList.Skip((pageUtil.PageIndex - 1) * pageUtil.Pagesize).Take(pageUtil.Pagesize).ToList();
                    }
                }
                pages.List = bList;
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns every ledger row for the current user's hotel that matches the filter. Each row
        /// gets a guest name, operator name, payment name, business-type name and a default
        /// warehouse code. When hAccounts.Name is given, only rows whose resolved name equals it
        /// exactly are kept.
        /// </summary>
        public IList<Hashtable> QueryHAccounts(THAccounts hAccounts)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hAccounts.HotelCode = hotelCode;
                IList<Hashtable> list = BusinessFacade.HAccountsBusiness.QueryHAccounts(hAccounts, null);
                List<TUOrder> orderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RelaCode = hAccounts.RelaCode, OrderNo = hAccounts.No });
                // Current orders are appended to the history records, keeping only the order
                // number and name, so one list covers both guests still in the hotel and guests
                // who have left. History entries come first and win when an order number appears
                // in both.
                List<TUHistoryOrder> historyOrderList = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { RelaCode = hAccounts.RelaCode, CheckInno = hAccounts.No });
                //历史订单信息中包括在店客人和离店客人
                historyOrderList.AddRange(orderList.Select(item => new TUHistoryOrder() { CheckInno = item.OrderNo, Name = item.Name }));
                // Every lookup table is loaded in full with an empty filter, and each row then
                // scans the tables linearly.
                var userList = BusinessFacade.HUserBusiness.SearchHUser(new THUser());
                var payMethodList = BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new TUPayMethod());
                var goodsList = BusinessFacade.WGoodsBusiness.SearchTwGoods(new TWGoods());
                // Pay methods are appended after the goods, so a payment_method code that matches
                // both a goods code and a pay code resolves to the goods title.
                goodsList.AddRange(payMethodList.Select(item => new TWGoods() { GoodsCode = item.PayCode, GoodsTitle = item.PayName }));
                var businessList = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement());
                var warehouses = BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new TWWarehouse() { Temp = 1 }, "");
                // The loop runs over a copy, so list.Remove below does not invalidate the
                // enumeration.
                foreach (var item in list.ToList())
                {
                    string name = "";
                    // The operator name stays null when no user matches, while the other fields
                    // fall back to "".
                    string user = null;
                    string pay_name = "";
                    string business_name = "";
                    string warehouse_code = "";
                    #region 名称、营业员、支付方式、收支类型、仓位赋值
                    foreach (var order in historyOrderList)
                    {
                        // Equals compares the string against the boxed column value, so a match
                        // needs the column to hold a string with the same content. The first match
                        // wins.
                        if (order.CheckInno.Equals(item["no"]))
                        {
                            name = order.Name;
                            break;
                        }

                    }
                    foreach (var u in userList)
                    {
                        if (u.UserId.Equals(item["creater"]))
                        {
                            user = u.Name;
                            break;
                        }
                    }
                    foreach (var good in goodsList)
                    {
                        if (good.GoodsCode.Equals(item["payment_method"]))
                        {
                            pay_name = good.GoodsTitle;
                            break;
                        }
                    }
                    foreach (var business in businessList)
                    {
                        if (business.Code.Equals(item["business_type"]))
                        {
                            business_name = business.Name;
                            break;
                        }
                    }
                    if (warehouses != null && warehouses.Count > 0)
                    {
                        warehouse_code = warehouses[0].WarehouseCode;
                    }
                    item.Add("name", name);
                    item.Add("username", user);
                    item.Add("pay_name", pay_name);
                    item.Add("business_name", business_name);
                    // This is an exact comparison, unlike the substring match in
                    // QueryHAccountsByOrderPage.
                    if (!string.IsNullOrEmpty(hAccounts.Name) && !hAccounts.Name.Equals(item["name"].ToString()))
                    {
                        list.Remove(item);
                    }
                    // A missing or null warehouse_code is filled with the code of the first
                    // warehouse found with Temp = 1, or with "" when there is none.
                    if (item["warehouse_code"] == null)
                    {
                        item["warehouse_code"] = warehouse_code;
                    }
                    #endregion

                }
                return list;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Enriches and filters rows in the same way as QueryHAccounts, but uses the HotelCode on
        /// hAccounts as given instead of the current user's. A change to the enrichment in one
        /// method needs the same change in the other.
        /// </summary>
        public IList<Hashtable> LS_QueryHAccounts(THAccounts hAccounts)
        {
            try
            {              
                IList<Hashtable> list = BusinessFacade.HAccountsBusiness.QueryHAccounts(hAccounts, null);
                List<TUOrder> orderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RelaCode = hAccounts.RelaCode, OrderNo = hAccounts.No });
                List<TUHistoryOrder> historyOrderList = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { RelaCode = hAccounts.RelaCode, CheckInno = hAccounts.No });
                //历史订单信息中包括在店客人和离店客人
                historyOrderList.AddRange(orderList.Select(item => new TUHistoryOrder() { CheckInno = item.OrderNo, Name = item.Name }));
                var userList = BusinessFacade.HUserBusiness.SearchHUser(new THUser());
                var payMethodList = BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new TUPayMethod());
                var goodsList = BusinessFacade.WGoodsBusiness.SearchTwGoods(new TWGoods());
                goodsList.AddRange(payMethodList.Select(item => new TWGoods() { GoodsCode = item.PayCode, GoodsTitle = item.PayName }));
                var businessList = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement());
                var warehouses = BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new TWWarehouse() { Temp = 1 }, "");
                foreach (var item in list.ToList())
                {
                    string name = "";
                    string user = null;
                    string pay_name = "";
                    string business_name = "";
                    string warehouse_code = "";
                    #region 名称、营业员、支付方式、收支类型、仓位赋值
                    foreach (var order in historyOrderList)
                    {
                        if (order.CheckInno.Equals(item["no"]))
                        {
                            name = order.Name;
                            break;
                        }

                    }
                    foreach (var u in userList)
                    {
                        if (u.UserId.Equals(item["creater"]))
                        {
                            user = u.Name;
                            break;
                        }
                    }
                    foreach (var good in goodsList)
                    {
                        if (good.GoodsCode.Equals(item["payment_method"]))
                        {
                            pay_name = good.GoodsTitle;
                            break;
                        }
                    }
                    foreach (var business in businessList)
                    {
                        if (business.Code.Equals(item["business_type"]))
                        {
                            business_name = business.Name;
                            break;
                        }
                    }
                    if (warehouses != null && warehouses.Count > 0)
                    {
                        warehouse_code = warehouses[0].WarehouseCode;
                    }
                    item.Add("name", name);
                    item.Add("username", user);
                    item.Add("pay_name", pay_name);
                    item.Add("business_name", business_name);
                    if (!string.IsNullOrEmpty(hAccounts.Name) && !hAccounts.Name.Equals(item["name"].ToString()))
                    {
                        list.Remove(item);
                    }
                    if (item["warehouse_code"] == null)
                    {
                        item["warehouse_code"] = warehouse_code;
                    }
                    #endregion

                }
                return list;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public IList<Hashtable> SelectAllConsumption(THAccounts hAccounts)
        {
            try
            {
                // Always limits the consumption query to the current user's hotel, whatever
                // HotelCode the caller passed.
                string hotelCode = User.GetUser().HotelCode;
                hAccounts.HotelCode = hotelCode;               
                return BusinessFacade.HAccountsBusiness.SelectAllConsumption(hAccounts);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion



    }
}
