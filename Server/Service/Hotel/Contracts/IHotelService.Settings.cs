/*
 * Declares IHotelService operations for settlements, standards, system constants, system
 * configuration, shifts, change orders, roles and unit accounts. Most follow a search, save or
 * UpdateorAdd, update and delete pattern, with typed entities as filters. Results are typed lists,
 * except the two searches taking a PageUtil, which return a Page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        List<THSettlement> SearchHSettlement(THSettlement hSettlement);

        /// <summary>
        /// Settlements have no separate save and update operations; UpdateorAddHSettlement covers
        /// both and returns a string.
        /// </summary>
        [OperationContract]
        string UpdateorAddHSettlement(THSettlement hSettlement);

        [OperationContract]
        string DeleteHSettlement(THSettlement hSettlement);

        [OperationContract]
        List<THStandard> SearchHStandard(THStandard hStandard);

        [OperationContract]
        string SaveHStandard(THStandard hStandard);

        [OperationContract]
        string UpdateHStandard(THStandard hStandard);

        [OperationContract]
        string DeleteHStandard(THStandard hStandard);

        /// <summary>
        /// The only operation here with a DateTime input, sent alongside four string codes.
        /// </summary>
        [OperationContract]
        List<THStandard> GetThStandard(string hotelCode, string checkInType, string customerType, string memberType, DateTime inTime);

        [OperationContract]
        string SelectNameByCode(THStandard hStandard);

        [OperationContract]
        List<THSysConstant> SearchHSysConstant(THSysConstant hSysConstant);

        /// <summary>
        /// Has the same parameter and result type as SearchHSysConstant, so only the operation name
        /// tells the two apart on the wire.
        /// </summary>
        [OperationContract]
        List<THSysConstant> LS_SearchHSysConstant(THSysConstant hSysConstant);

        [OperationContract]
        bool BatchUpdateHSysConstant(List<THSysConstant> hSysConstants);

        [OperationContract]
        List<THSysConfig> QuerySysConfig(THSysConfig hSysConfig);

        [OperationContract]
        bool UpdateHSysConfig(List<THSysConfig> hSysConfigs);

        /// <summary>
        /// The only parameterless operation here; it returns its result as a plain string.
        /// </summary>
        [OperationContract]
        string SearchHShiftNo();

        [OperationContract]
        THShift SearchHShiftObject(THShift hShift);

        [OperationContract]
        Page<THChangeOrder> SearchHChangeOrder(THChangeOrder hChangeOrder, PageUtil pageUtil);

        [OperationContract]
        bool SaveHChangeOrder(THChangeOrder hChangeOrder);

        [OperationContract]
        List<Hashtable> SearchHRoleAndUserRole(THRole hRole, THUserRole hUserRole);

        [OperationContract]
        Page<THUnitAccount> SearchHUnitAccountByNamePage(THUnitAccount hUnitAccount, PageUtil pageUtil);
    }
}
