/*
 * Runs three shift lookups for the hotel service. Each one fills in the current user's hotel code
 * when the query has none, passes the query to the shift business layer and returns what comes
 * back. SearchHShift also pages its results: it runs the search once with the paging object and,
 * when paging is requested, a second time without it to count every match. Each catch rethrows a
 * plain Exception that carries only the original message. The query object is changed in place, so
 * callers see the filled-in hotel code afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using System.Collections;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Core.DataAccess;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.FrameWork.Contract.Utils;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models.Busi;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.NewModel.RateCodeGeneralInfo;
using MELREVIO.Server.NewModel.BankAccount;
using MELREVIO.Server.NewModel;

using MELREVIO.Server.NewCommon.Interface;
using MELREVIO.Server.NewModel.HotelGeneral;
using MELREVIO.Server.NewModel.HotelAccount;
using MELREVIO.Server.NewModel.UnitExpenses;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService,
        IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService,
        IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService,
        IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService,
        IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService,
        IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {

        #region 7 班次 (7.9班次查询)
        /// <summary>
        /// 查询班次
        /// </summary>
        /// <param name="hShift"></param>
        /// <returns></returns>
        public Page<THShift> SearchHShift(THShift hShift, PageUtil pageUtil)
        {
            try
            {
                Page<THShift> page = new Page<THShift>();
                // A null or empty hotel code is replaced with the signed-in user's hotel code,
                // written into the caller's object.
                if (string.IsNullOrEmpty(hShift.Hotelcode))
                {
                    hShift.Hotelcode = User.GetUser().HotelCode;
                }
                List<THShift> list = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(hShift, pageUtil);
                // With a null pageUtil, the list already holds the whole result, no total is set,
                // and page.pageUtil is returned as null.
                if (pageUtil != null)
                {

                    // The total comes from running the same query again with no paging and
                    // counting the rows, so the search runs twice; if 45 rows match, the total is
                    // 45 whichever slice the list holds.
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(hShift, null).Count);

                }
                page.List = list;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception e)
            {
                // Only the message survives here; the original exception type, inner exception and
                // stack trace are dropped.
                throw new System.Exception(e.Message);
            }
        }
        #endregion


        #region 7 班次 (7.10当前班次)
        /// <summary>
        /// 根据时间获得班次信息
        /// </summary>
        /// <param name="hShift"></param>
        /// <returns></returns>
        public List<THShift> SelectHShiftByTime(THShift hShift)
        {
            try
            {
                if (string.IsNullOrEmpty(hShift.Hotelcode))
                {
                    hShift.Hotelcode = User.GetUser().HotelCode;
                }
                // The business layer does the matching against the time; this method only supplies
                // the hotel code.
                return BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SelectHShiftByTime(hShift);
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        #endregion

        #region 7 班次(7.11查询前一天的班次)
        /// <summary>
        /// 查询前一天的班次
        /// </summary>
        /// <param name="hShift"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHShift(THShift hShift)
        {
            try
            {
                if (string.IsNullOrEmpty(hShift.Hotelcode))
                {
                    hShift.Hotelcode = User.GetUser().HotelCode;
                }
                // Results come back as a list of Hashtables rather than typed THShift objects, so
                // callers read the values by key.
                return BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.QueryHShift(hShift);
            }
            catch (Exception e)
            {

                throw new System.Exception(e.Message);
            }
        }
        #endregion
        }
}
