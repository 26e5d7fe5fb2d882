/*
 * Adds SaveOut to ISaveOutService, whose other operation, SaveOutCustomer, is declared with the
 * customer check-out contracts; the two merge into one contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common.ThirdSale;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.PMS.TaskWork;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Sms;
using MsgPush.Contract.Enums;
using Quartz;
using Quartz.Impl;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface ISaveOutService
    {
        /// <summary>
        /// The four models are plain parameters, so edits made to them by the service are not sent
        /// back; the string reply is the caller's only result.
        /// </summary>
        [OperationContract]
        string SaveOut(TUOrderRela uOrderRela, TUOrder Order, TRRoom Room,TUHistoryOrder historyOrder);
    }
}
