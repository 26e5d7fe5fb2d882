/*
 * Looks up account entries that match the query object and returns them as hashtables with two
 * added display fields, pay_name and business_name, optionally narrowed to one exact account name.
 * The goods list, with pay methods appended to it, and the settlement list are each loaded once
 * per call. Each row is then scanned against them for the first matching code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common.Cache;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.DataAccess.SqlServer;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.FlareControllerExchange;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Mobile_Ordering;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService,
        IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService,
        IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService,
        IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService,
        IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService,
        IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService,
        IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService,
        IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService,
        IHPhoneService
    {
        public IList<Hashtable> SearchHAccountsByNo(THAccounts hAccounts)
        {
            try
            {
                List<Hashtable> result = new List<Hashtable>();
                // When the caller leaves HotelCode blank, the current user's hotel is written into
                // the caller's own query object, so that object is changed and the query is
                // limited to that hotel.
                if (string.IsNullOrWhiteSpace(hAccounts.HotelCode))
                {
                    var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    hAccounts.HotelCode = hotelCode;
                }
                // The name filter is not part of this query; it runs later, in memory, over every
                // row this call returns.
                IList<Hashtable> hAccountsList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(hAccounts, (PageUtil)null, -1);
                List<MELREVIO.Server.Models.User.TUPayMethod> payList = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new MELREVIO.Server.Models.User.TUPayMethod());
                List<TWGoods> goodPayList = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchTwGoods(new TWGoods());
                // Pay methods are appended after the goods as pseudo-goods, with PayCode as
                // GoodsCode. A payment_method code therefore resolves to a goods title first, and
                // to a pay method name only when no goods code matches.
                goodPayList.AddRange(payList.Select(p => new TWGoods()
                {
                    GoodsCode = p.PayCode,
                    GoodsTitle = p.PayName
                }));

                List<THSettlement> settlementList = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement());
                // Loops over a ToList copy because rows are removed from hAccountsList inside the
                // loop, and removing from the list being enumerated would throw.
                foreach (Hashtable hAccountsH in hAccountsList.ToList())
                {
                    string payName = "";
                    string accName = "";
                    foreach (TWGoods wGoods in goodPayList)
                    {
                        // string.Equals(object) is true only for a string with the same
                        // characters, so a missing or non-string payment_method leaves payName
                        // empty.
                        if (wGoods.GoodsCode.Equals(hAccountsH["payment_method"]))
                        {
                            payName = wGoods.GoodsTitle;
                            break;
                        }
                    }
                    foreach (THSettlement tSet in settlementList)
                    {
                        if (tSet.Code.Equals(hAccountsH["business_type"]))
                        {
                            accName = tSet.Name;
                            break;
                        }
                    }
                    // Both keys are added even when nothing matched, holding an empty string.
                    // Hashtable.Add throws if a row already carries either key.
                    hAccountsH.Add("pay_name", payName);
                    hAccountsH.Add("business_name", accName);

                    // The name test is exact and case-sensitive: a query Name of "ABC" drops a row
                    // named "ABCD". Rows are enriched before this test, so dropped rows were still
                    // looked up.
                    if (!string.IsNullOrEmpty(hAccounts.Name) && !hAccounts.Name.Equals(hAccountsH["name"].ToString()))
                    {
                        hAccountsList.Remove(hAccountsH);
                    }
                }
                result = hAccountsList.ToList();
                return result;
            }
            catch (Exception ex)
            {
                // Callers receive a new plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }
    }
}
