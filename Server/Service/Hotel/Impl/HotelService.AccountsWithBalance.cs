/*
 * Builds account rows for the current user's hotel and enriches them for display. ComputeAcc
 * starts from whatever rows the auto-charging helpers put into a fresh list, adds stored rows from
 * the accounts query (paged or not), and loads the lookup lists. SetExtraData then adds names, a
 * default warehouse and a flag to each row, and can remove rows that fail the name filter. One
 * entry point also sums amounts per category through ComputeStat, while the other returns a single
 * page. Callers loop over a copy of the list because SetExtraData may shrink the shared list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business.Depot.Impl;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.AutoCharging;
using log4net;
using MELREVIO.Server.Models.User;


namespace MELREVIO.Server.Service.Hotel.Impl {

	public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService {

        /// <summary>
        /// The caller's HotelCode is always replaced by the logged-in user's hotel before any query
        /// runs, so results never cross hotels.
        /// </summary>
        public Balance<Hashtable> SearchHAccountsAndBalance(THAccounts hAccounts)
        {
            Balance<Hashtable> balace;
			try
			{
			    balace = new Balance<Hashtable>();
			    string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
			    hAccounts.HotelCode = hotelCode;
			    
                TUTeam team;
                IList<Hashtable> accountsList;
				List<THUser> uUserList;
				List<TWGoods> wGoodsList;
				List<THSettlement> uSettlement;
				List<TWWarehouse> wWareHouse;
				List<TUProjectRela> projectRela;

				ComputeAcc(hAccounts, balace, hotelCode, out team, out accountsList, out uUserList, out wGoodsList, out uSettlement, out wWareHouse, out projectRela, null);

				// Every total is reset to zero before the loop, because ComputeStat only adds to
				// the existing values.
				balace.TuOrderAcc.Ff = 0;
				balace.TuOrderAcc.Sp = 0;
				balace.TuOrderAcc.Cy = 0;
				balace.TuOrderAcc.Hydb = 0;
				balace.TuOrderAcc.Hyk = 0;
				balace.TuOrderAcc.Yhk = 0;
				balace.TuOrderAcc.Ysq = 0;
				balace.TuOrderAcc.ExistDeposit = 0;
				balace.TuOrderAcc.Qtsk = 0;
				balace.TuOrderAcc.Xj = 0;
				balace.TuOrderAcc.Grc = 0;
				balace.TuOrderAcc.Grr = 0;
				balace.TuOrderAcc.Groupc = 0;
				balace.TuOrderAcc.Groupr = 0;
				balace.TuOrderAcc.Third = 0;

			    // The loop runs over a ToList copy because SetExtraData may remove the current row
			    // from accountsList, and a foreach over the list it changes would throw.
			    foreach (var item in accountsList.ToList())
			    {
			        SetExtraData(hAccounts, team, accountsList, uUserList, wGoodsList, uSettlement, wWareHouse, projectRela,item);
			        // The Contains check skips rows SetExtraData has just removed by the name
			        // filter, so those rows add nothing to the totals.
			        if (item["business_type"] != null && item["money"] != null && accountsList.Contains(item))
			        {
			            // Unboxing needs a boxed decimal; any other boxed type throws
			            // InvalidCastException, which is logged and rethrown below.
			            decimal money = (decimal) item["money"];
			            ComputeStat(balace, item, money);
			        }
			    }
			}
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            return balace;
        }

        /// <summary>
        /// Fills accountsList with pending rows first and stored rows after them, sets balace.List
        /// to that same list object, and returns the lookup lists SetExtraData needs. When pageUtil
        /// is given, it adjusts pageUtil.TotalCount as a side effect.
        /// </summary>
        private void ComputeAcc(THAccounts hAccounts, Balance<Hashtable> balace, string hotelCode, out TUTeam team, out IList<Hashtable> accountsList, out List<THUser> uUserList, out List<TWGoods> wGoodsList, out List<THSettlement> uSettlement, out List<TWWarehouse> wWareHouse, out List<TUProjectRela> projectRela, PageUtil pageUtil)
        {
            accountsList = new List<Hashtable>();
            UTeamBusiness team1 = SpringContextHolder<UTeamBusiness>.GetObject("UTeamBusiness");
            team = team1.SearchUTeam(new TUTeam
            {
                RelaCode = hAccounts.RelaCode,
                Hotelcode = hotelCode
            }).FirstOrDefault();

            uSettlement = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement());
            // Auto-charging runs unless IsAuto is exactly "yes"; a null IsAuto still runs it.
            if (hAccounts.IsAuto != "yes")
            {
                IAutoChargingService autocharging = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
                // With no No but with a RelaCode, every order related to that RelaCode in this
                // hotel is handled as a group; with a No, only that one order is handled.
                if (hAccounts.No == null && hAccounts.RelaCode != null)
                {
                    var orderrelalist = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelCode, RelaCode = hAccounts.RelaCode });

                    if (orderrelalist != null && orderrelalist.Count > 0)
                    {
                        string IsDouHu = "no";
                        GroupAutoCharging(hotelCode, accountsList, uSettlement, autocharging, orderrelalist, IsDouHu);
                    }
                }
                else if (hAccounts.No != null)
                {
                    AutoCharging(hotelCode, accountsList, uSettlement, autocharging, hAccounts.No, "yes");
                }
            }
            THAccounts tHAccounts = hAccounts;
            if (pageUtil != null)
            {
                int totalCount = accountsList.Count;
                // Page bounds are taken over the combined sequence, pending rows first. Example:
                // size 10, page 2 gives index 10 and nextIndex 20.
                int index = (pageUtil.PageIndex - 1) * pageUtil.Pagesize;
                int nextIndex = pageUtil.PageIndex * pageUtil.Pagesize;
                if (nextIndex <= totalCount)
                {
                    // The whole page comes from the pending auto-charges, and TotalCount is the
                    // stored count from the query plus all pending rows.
                    accountsList = accountsList.Skip(index).Take(pageUtil.Pagesize).ToList();
                    // The rows this query returns are discarded; the call only fills
                    // pageUtil.TotalCount, which is then raised by the pending count.
                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(tHAccounts, pageUtil, 0);
                    pageUtil.TotalCount = pageUtil.TotalCount + totalCount;
                }
                else if (totalCount <= index)
                {
                    var fromIndex = index - totalCount;
                    accountsList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(tHAccounts, pageUtil, fromIndex);
                    pageUtil.TotalCount = pageUtil.TotalCount + totalCount;
                }
                else
                {
                    int oldPageSize = pageUtil.Pagesize;
                    accountsList = accountsList.Skip(index).Take(totalCount - index).ToList();
                    int fromIndex = 0;
                    pageUtil.Pagesize = pageUtil.Pagesize - totalCount + index;
                    var newList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(tHAccounts, pageUtil, fromIndex);
                    accountsList = accountsList.Concat(newList).ToList();
                    // The page size is restored so the caller's PageUtil keeps its original size;
                    // only TotalCount changes.
                    pageUtil.Pagesize = oldPageSize;
                    // The query's TotalCount is raised by all pending rows.
                    pageUtil.TotalCount = pageUtil.TotalCount + totalCount;
                }
            }
            else
            {
                // Without paging, every stored row is appended after the pending rows.
                var list = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(tHAccounts, null, -1);
                accountsList = accountsList.Concat(list).ToList();
            }
            uUserList = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser());

            //当存在多种付款方式时 此处为了兼容处理
            var payMethods = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new TUPayMethod());
            wGoodsList = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchTwGoods(new TWGoods());
            // Payment methods are added as goods whose code and title are the pay code and pay
            // name, so SetExtraData resolves payment_method against both lists with one loop.
            wGoodsList.AddRange(payMethods.Select(item => new TWGoods { GoodsCode = item.PayCode, GoodsTitle = item.PayName }));
            
            // Only warehouses with Temp = 1 are loaded; SetExtraData uses the first one as the
            // default warehouse.
            wWareHouse = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new TWWarehouse { Temp = 1 }, "");

            // balace.List and the out accountsList are the same object, so removals made later by
            // SetExtraData show up in the returned list.
            balace.List = accountsList;

            UProjectRelaBusiness team2 = SpringContextHolder<UProjectRelaBusiness>.GetObject("UProjectRelaBusiness");
            // projectRela stays null when no team is found; SetExtraData reads it only when team
            // is non-null, so the null list is never iterated.
            projectRela = null;
            if (team != null)
            {
                projectRela = team2.SearchUProjectRela(new TUProjectRela
                {
                    ModelCode = team.MaleCode
                });
            }
        }

        /// <summary>
        ///  获取往来帐数据并分页
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<Hashtable> SearchHAccountsPageForCustomerAcc(THAccounts hAccounts, PageUtil pageUtil)
        {
            // Same merge and enrichment as SearchHAccountsAndBalance, but paged and without
            // totals; balance serves only to receive the list.
            Page<Hashtable> page;
            try
            {
                page = new Page<Hashtable>();
                var balance = new Balance<Hashtable>();
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                hAccounts.HotelCode = hotelCode;
                TUTeam team;
                
                IList<Hashtable> accountsList;
                List<THUser> uUserList;
                List<TWGoods> wGoodsList;
                List<THSettlement> uSettlement;
                List<TWWarehouse> wWareHouse;
                List<TUProjectRela> projectRela;
                ComputeAcc(hAccounts, balance, hotelCode, out team, out accountsList, out uUserList, out wGoodsList, out uSettlement,
                    out wWareHouse, out projectRela, pageUtil);

                // The loop runs over a copy for the same reason as above: rows can be removed from
                // accountsList while it runs.
                foreach (var item in accountsList.ToList())
                {
                    SetExtraData(hAccounts, team, accountsList, uUserList, wGoodsList, uSettlement, wWareHouse, projectRela, item);
                }

                // balance.List is the list object ComputeAcc built, so rows removed by the name
                // filter are absent here. pageUtil.TotalCount still counts them.
                page.List = balance.List;
                page.pageUtil = pageUtil;

            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                throw;
            }
            return page;
        }

        /// <summary>
        /// 为往来帐数据附加扩展字段信息
        /// </summary>
        private static void SetExtraData(THAccounts hAccounts, TUTeam team, IList<Hashtable> accountsList, List<THUser> uUserList, List<TWGoods> wGoodsList, List<THSettlement> uSettlement, List<TWWarehouse> wWareHouse, List<TUProjectRela> projectRela, Hashtable accountsItem)
        {
            // If no user matches, username stays null, while the other three names default to
            // empty strings.
            string username = null, payname = "", businessname = "", warehouse = "";
            foreach (var uUsers in uUserList)
            {
                if (uUsers.UserId.Equals(accountsItem["creater"]))
                {
                    username = uUsers.Name;
                    break;
                }
            }

            foreach (var wGoods in wGoodsList)
            {
                // The first match wins. Because payment methods were appended after the goods, a
                // goods code equal to a pay code takes precedence.
                if (wGoods.GoodsCode.Equals(accountsItem["payment_method"]))
                {
                    payname = wGoods.GoodsTitle;
                    break;
                }
            }
             
            foreach (var business in uSettlement)
            {
                if (business.Code.Equals(accountsItem["business_type"]))
                {
                    businessname = business.Name;
                    break;
                }
            }

            if (wWareHouse!=null && wWareHouse.Count>0)
            {
                warehouse = wWareHouse[0].WarehouseCode;
            }
            

            // Each key is added only if it is missing, since Hashtable.Add throws on a duplicate
            // key. Rows that already carry these names keep them.
            if (!accountsItem.ContainsKey("username"))
            {
                accountsItem.Add("username", username);
            }
            if (!accountsItem.ContainsKey("pay_name"))
            {
                accountsItem.Add("pay_name", payname);
            }
            if (!accountsItem.ContainsKey("business_name"))
            {
                accountsItem.Add("business_name", businessname);
            }
            if (!string.IsNullOrEmpty(hAccounts.Name))
            {
                //如果选择了业务类型做筛选
                if (!hAccounts.Name.Equals(accountsItem["name"].ToString()))
                {
                    accountsList.Remove(accountsItem);
                }
            }
            // The Hashtable indexer returns null for a missing key, so both a missing and a null
            // warehouse_code get the default code.
            if (accountsItem["warehouse_code"] == null)
            {
                accountsItem["warehouse_code"] = warehouse;
            }
            //加入陪同标记
            if (team != null && accountsItem["business_type"] != null && accountsItem["business_type"].ToString().StartsWith("YW-SR"))
            {
                // Only rows whose business_type starts with "YW-SR" get the flag. It starts as "否"
                // and becomes "是" when the business type starts with any project code related to
                // the team's MaleCode.
                accountsItem["is_male_pay"] = "否";
                foreach (var r in projectRela)
                {
                    if (accountsItem["business_type"].ToString().StartsWith(r.ProjectCode))
                    {
                        accountsItem["is_male_pay"] = "是";
                        break;
                    }
                }
            }
        }


    }
}
