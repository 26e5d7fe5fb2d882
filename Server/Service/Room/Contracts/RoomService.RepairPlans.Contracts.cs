/*
 * Declares WCF operations for anomaly records on IRAnomalyService and repair plans on
 * IRRepairPlanService. It also adds a repair-record page query and UpdateAllRoomLockCol to
 * IRRoomService. Repair plans get search, query, save, update and delete, plus a batch save that
 * takes a list. RoomService implements all three interfaces.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using System.Xml.XPath;
using MELREVIO.Server.Service;
using MELREVIO.Server.Models;
using MELREVIO.Server.Business;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.PmsBase;
using MELREVIO.Server.Models.Report;
using log4net;
using MELREVIO.Server.Service.Room.Impl;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRAnomalyService
    {
        /// <summary>
        /// SaveRAnomaly returns a long, unlike the string results of the other save operations in
        /// these contracts.
        /// </summary>
        [OperationContract]
        long SaveRAnomaly(MELREVIO.Server.Models.Room.TRAnomaly rAnomaly);

        [OperationContract]
        string UpdateRAnomaly(MELREVIO.Server.Models.Room.TRAnomaly rAnomaly);

        [OperationContract]
        string DeleteRAnomaly(MELREVIO.Server.Models.Room.TRAnomaly rAnomaly);
    }

    public partial interface IRRoomService
    {
        /// <summary>
        /// Has the same signature as QueryRepairRecordPage_Job on IRRepairPlanService but is
        /// exposed through IRRoomService.
        /// </summary>
        [OperationContract]
        MELREVIO.Server.Models.Utils.Page<MELREVIO.Server.Models.Room.TRRepairPlan> QueryRepairRecordPage(TRRepairPlan rRepairPlan, PageUtil pageUtil);

        [OperationContract]
        string UpdateAllRoomLockCol(MELREVIO.Server.Models.Room.TRRoom rRoom);
    }

    public partial interface IRRepairPlanService
    {
        [OperationContract]
        List<MELREVIO.Server.Models.Room.TRRepairPlan> SearchRRepairPlan(TRRepairPlan rRepairPlan);

        /// <summary>
        /// QueryRRepairPlan returns rows as Hashtables, while SearchRRepairPlan returns typed
        /// TRRepairPlan objects for the same filter type.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryRRepairPlan(TRRepairPlan rRepairPlan);

        [OperationContract]
        string DeleteRRepairPlan(TRRepairPlan rRepairPlan);

        [OperationContract]
        string UpdateRRepairPlan(TRRepairPlan rRepairPlan);

        [OperationContract]
        string SaveRRepairPlan(TRRepairPlan rRepairPlan);

        /// <summary>
        /// Takes a whole list of TRRepairPlan, so many plans travel in one request instead of one
        /// SaveRRepairPlan call each.
        /// </summary>
        [OperationContract]
        string SaveRRepairPlanByBath(List<TRRepairPlan> rRepairPlanList);
    }
}
