/*
 * Part of a WCF service class that implements many hotel service contracts; with
 * ConcurrencyMode.Multiple, calls can run on the instance at the same time, and
 * UseSynchronizationContext is false. This part holds a thread field and a helper that looks up
 * the auto-charging account for an order. If one exists, the helper fills a new hashtable through
 * SetAutoChargeAcc and appends it to a list the caller supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Configuration;
using System.Net.Mail;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using MELREVIO.Server.Models;
using log4net;
using MELREVIO.Server.Models.Constant;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Minibar;
using MELREVIO.Server.Models.Rmpos;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.SysMan;
using MELREVIO.Server.Models.Phone;
using MELREVIO.Server.Models.Adult;

using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service.Hotel;
using F2FPayDll;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService,
                                IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService,
                                IHBusinessService, IHBusinessRemarkService,INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService,
                                IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService,IUserHotelService, IPermissionService,
                                IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService,
                                IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService,
                                IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService,
                                IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, 
                                ISysConfigService, IHPhoneService
    {
        public Thread backup;

        #region AutoCharging
        /// <summary>
        /// The caller owns accountsList, and this method only appends to it; uSettlement and flag
        /// are passed unchanged to SetAutoChargeAcc, with flag defaulting to "yes".
        /// </summary>
        private static void AutoCharging(String hotelCode, IList<Hashtable> accountsList, List<THSettlement> uSettlement, MELREVIO.Server.Service.AutoCharging.IAutoChargingService iac, string orderNo, string flag = "yes")
        {
            // The lookup uses the order number together with the hotel code, and a null result
            // means there is nothing to charge for this order.
            THAccounts accounts = iac.GetAutoChargingAccount(orderNo, hotelCode);
            // A fresh table on each call keeps every appended entry a separate object.
            Hashtable ht = new Hashtable();
            if (accounts != null)
            {
                SetAutoChargeAcc(uSettlement, flag, accounts, ht);
                // The entry is added only after SetAutoChargeAcc has filled it, so a null lookup
                // leaves the list unchanged.
                accountsList.Add(ht);
            }
        }
        #endregion
    }
}
