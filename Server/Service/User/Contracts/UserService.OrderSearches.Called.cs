/*
 * Adds the single UpdateorAddUOrder operation to the IUOrderService contract; it takes one TUOrder
 * and returns a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Business.Facade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Business;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Deposit;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Deposit;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.SmsPush;
using log4net;
using MELREVIO.Server.Models.Queue;
using System.Threading;
using System.Linq;
using MELREVIO.Server.Core.Utils;
using MELREVIO.Server.Common.ExceptionUtils;
using MELREVIO.Server.Service.ActiveMQ;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Websocket;
using MELREVIO.Server.Common.Services;
using Constants = MELREVIO.Server.Common.Constants;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUOrderService
    {
        /// <summary>
        /// The same contract also declares separate SaveUOrder, UpdateUOrder and DeleteUOrder
        /// operations, all returning string. Callers must interpret each string result in the form
        /// the implementation produces it.
        /// </summary>
        [OperationContract]
        string UpdateorAddUOrder(TUOrder obj);
    }
}
