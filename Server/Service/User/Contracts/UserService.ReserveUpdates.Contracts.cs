/*
 * Adds delete, cancel and save operations to the IUReserveService WCF contract that UserService
 * implements, each returning a string result to the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MELREVIO.Server.Business.UserProxy;
using MELREVIO.Server.Business.UserProxy.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Contract.BusinessContract;
using MELREVIO.Server.Core.TraceLog;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Contract.Contracts;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.User.Contract;
using Constants = MELREVIO.Server.Common.Constants;
using log4net;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUReserveService
    {
        [OperationContract]
        string DeleteUReserve(TUReserve uReserve);

        /// <summary>
        /// Unlike the other operations here, this one names its target by an order number and a
        /// type string instead of a TUReserve model.
        /// </summary>
        [OperationContract]
        string UpdateCancelReserve(string orderno, string type);

        [OperationContract]
        string UpdateorAddUReserve_wd(TUReserve obj);
    }
}
