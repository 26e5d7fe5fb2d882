/*
 * Adds to IHShiftService an operation that takes a THAccounts and returns a string;
 * SearchHShiftReport takes the same THAccounts argument and returns a THShift, and
 * SaveAgainShiftReports takes it together with a time range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Gv;
using MELREVIO.Server.Models.Hotel.Gds;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using BusinessDataAccessFacade;
using MsgPush.Impl;
using MELREVIO.Server.Models.Card;
using MELREVIO.Server.Models.Hotel.Local;
using MELREVIO.Server.Models.Hotel.Power;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Core.Common;
using Quartz;
using MELREVIO.Server.Service.Scheduler.Impl;
using MELREVIO.Server.Core.Cache;
using MessageTemplate.IService;
using System.Linq;
using AI.ECS.AOP.API;
using AI.ECS.AOP.API.Constant;
using MELREVIO.Server.NewModel.Message;
using MELREVIO.Server.Service.BusinessReport;
using MELREVIO.Server.Service.BusinessReport.Impl;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.FlowControl;
using MELREVIO.Server.NewModel.FlowControl;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHShiftService
    {
        /// <summary>
        /// Returns a string rather than a bool, so whatever outcome the caller needs must come from
        /// the text the service sends back.
        /// </summary>
        [OperationContract]
        string SaveHShiftReport(THAccounts hAccount);
    }
}
