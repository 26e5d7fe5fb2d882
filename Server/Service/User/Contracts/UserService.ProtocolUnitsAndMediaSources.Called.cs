/*
 * Adds two operations to IUnitMediService. One saves a protocol unit together with its list of
 * protocol prices in a single call and returns a string; the other queries TUMedi records as
 * Hashtable rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Threading;
using System.ServiceModel;
using log4net;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Dao.QueryCondition;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Job;
using MELREVIO.Server.Models.Report;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Verson;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Job;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Report;
using MELREVIO.Server.NewModel.XieZhu.Request;
using UserService_Common = MELREVIO.Server.Service.Common.User;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUnitMediService
    {
        /// <summary>
        /// Has the same parameters as UpdateorAddUProtocolUnit on IUUserService; the two differ
        /// only by contract and the _third suffix.
        /// </summary>
        [OperationContract]
        string UpdateorAddUProtocolUnit_third(TUProtocolUnit protocolUnit, List<TUProtocolPrice> protocolPriceList);

        [OperationContract]
        IList<Hashtable> QueryUMedi_third(TUMedi uMedi);
    }
}
