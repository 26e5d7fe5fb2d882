/*
 * Adds protocol unit and media source operations to IUUserService, plus two state and source
 * description lookups to IUOrderService. Protocol units and TUMedi records each get typed
 * searches, paged searches and Hashtable queries. Units also get save, update and delete, and a
 * combined update-or-add that also takes a list of TUProtocolPrice. Two paged unit searches take
 * an extra bool source, and a Xiezhu check-in sender and a sex id conversion sit beside them.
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
    public partial interface IUUserService
    {
        /// <summary>
        /// Void like the other Xiezhu operations, it takes check-in records in a list with one
        /// hotel code for all of them.
        /// </summary>
        [OperationContract]
        void XiezhuCheckInInfo(List<TUCheckIn> checkinlist, string hotelCode);

        /// <summary>
        /// A plain string-to-string conversion exposed as a service operation, so each use from a
        /// client is a network round trip.
        /// </summary>
        [OperationContract]
        string SexIdToString(string sexid);

        [OperationContract]
        List<TUProtocolUnit> SearchUProtocolUnit(TUProtocolUnit uProtocolUnit);

        [OperationContract]
        List<TUProtocolUnit> LS_SearchUProtocolUnit(TUProtocolUnit uProtocolUnit);

        [OperationContract]
        List<TUProtocolUnit> SearchUProtocolUnitNew(TUProtocolUnit uProtocolUnit);

        [OperationContract]
        Page<TUProtocolUnit> SearchUProtocolUnitPage(TUProtocolUnit uProtocolUnit, PageUtil pageUtil, bool source);

        [OperationContract]
        Page<TUProtocolUnit> LS_SearchUProtocolUnitPage(TUProtocolUnit uProtocolUnit, PageUtil pageUtil, bool source);

        [OperationContract]
        IList<Hashtable> QueryUProtocolUnit(TUProtocolUnit uProtocolUnit);

        [OperationContract]
        IList<Hashtable> QueryUProtocolUnitFeat(TUProtocolUnit uProtocolUnit);

        [OperationContract]
        bool SaveUProtocolUnit(TUProtocolUnit uProtocolUnit);

        [OperationContract]
        bool UpdateUProtocolUnit(TUProtocolUnit uProtocolUnit);

        [OperationContract]
        string DeleteUProtocolUnit(TUProtocolUnit uProtocolUnit);

        /// <summary>
        /// Sends the unit and its TUProtocolPrice list in one request, so both reach the service
        /// together as one message.
        /// </summary>
        [OperationContract]
        string UpdateorAddUProtocolUnit(TUProtocolUnit protocolUnit, List<TUProtocolPrice> protocolPriceList);

        [OperationContract]
        List<TUMedi> SearchUMedi(TUMedi uMedi);

        [OperationContract]
        List<TUMedi> SearchUMediNew(TUMedi uMedi);

        [OperationContract]
        Page<TUMedi> SearchUMediPage(TUMedi uMedi, PageUtil pageUtil);

        [OperationContract]
        IList<Hashtable> QueryUMediFeat(TUMedi uMedi);

        [OperationContract]
        IList<Hashtable> QueryUMedi(TUMedi uMedi);

        [OperationContract]
        IList<Hashtable> QuerUMediAccount(TUMedi uMedi);

        /// <summary>
        /// Paged form of QuerUMediAccount, taking the same TUMedi plus a PageUtil.
        /// </summary>
        [OperationContract]
        Page<Hashtable> QuerUMediAccountPage(TUMedi uMedi, PageUtil pageUtil);
    }

    public partial interface IUOrderService
    {
        [OperationContract]
        string OrderStateToDesc(string orderstate);

        [OperationContract]
        string OrderSourceToDesc(string orderstate);
    }
}
