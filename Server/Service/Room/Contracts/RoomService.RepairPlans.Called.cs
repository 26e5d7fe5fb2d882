/*
 * Adds the _Job forms of the repair-plan page query and update to IRRepairPlanService. The page
 * query takes a TRRepairPlan filter with a PageUtil and returns a Page. A Page pairs a row list
 * with that PageUtil, the same way RoomService builds its own Page results.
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
    public partial interface IRRepairPlanService
    {
        [OperationContract]
        MELREVIO.Server.Models.Utils.Page<MELREVIO.Server.Models.Room.TRRepairPlan> QueryRepairRecordPage_Job(TRRepairPlan rRepairPlan, PageUtil pageUtil);

        [OperationContract]
        string UpdateRRepairPlan_Job(TRRepairPlan rRepairPlan);
    }
}
