/*
 * Extends three WCF contracts that UserService implements: IUTeamService for TUTeam records,
 * IUUserService for team pay and TUTogether records, and IUProjectRelaService for TUProjectRela
 * records. Each entity gets the same set of search, query, delete, update and save operations, and
 * [OperationContract] exposes every method to clients.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using log4net;
using MsgPush.Contract;
using MsgPush.Contract.Enum;
using MsgPush.Contract.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ServiceModel;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUTeamService
    {
        /// <summary>
        /// Pairs the team with a list of order numbers, as OutTeam on IUOrderService does.
        /// </summary>
        [OperationContract]
        string JoinTeam(TUTeam team, List<string> orderNoList);

        [OperationContract]
        List<TUTeam> SearchUTeam(TUTeam team);

        [OperationContract]
        List<TUTeam> LS_SearchUTeam(TUTeam team);

        /// <summary>
        /// Paged form of the team search: it takes a PageUtil and returns a Page&lt;TUTeam&gt;
        /// instead of a plain list.
        /// </summary>
        [OperationContract]
        Page<TUTeam> SearchUTeamPage(TUTeam team, PageUtil pageUtil);

        [OperationContract]
        string DeleteUTeam(TUTeam team);

        [OperationContract]
        string UpdateUTeam(TUTeam team);

        [OperationContract]
        string SaveUTeam(TUTeam team);
    }

    public partial interface IUUserService
    {
        [OperationContract]
        string ChangeMalePay(TUTeam team);

        [OperationContract]
        List<TUTogether> SearchUTogether(TUTogether uTogether);

        /// <summary>
        /// Returns untyped Hashtable rows, where SearchUTogether returns TUTogether models.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUTogether(TUTogether uTogether);

        [OperationContract]
        bool DeleteUTogether(TUTogether uTogether);

        [OperationContract]
        bool UpdateUTogether(TUTogether uTogether);

        [OperationContract]
        bool SaveUTogether(TUTogether uTogether);

        /// <summary>
        /// Takes a whole list in one call and reports a single bool for all of it.
        /// </summary>
        [OperationContract]
        bool UpdateAndSaveUTogether(List<TUTogether> uTogethers);

        /// <summary>
        /// Returns no value to the client; it takes the record plus a separate hotel code.
        /// </summary>
        [OperationContract]
        void SendXiezhuUTogetherInfo(TUTogether tuTogether, string hotelCode);
    }

    public partial interface IUProjectRelaService
    {
        [OperationContract]
        List<TUProjectRela> SearchUProjectRela(TUProjectRela uProjectRela);

        [OperationContract]
        IList<Hashtable> QueryUProjectRela(TUProjectRela uProjectRela);

        [OperationContract]
        bool DeleteUProjectRela(TUProjectRela uProjectRela);

        [OperationContract]
        bool UpdateUProjectRela(TUProjectRela uProjectRela);

        [OperationContract]
        bool SaveUProjectRela(TUProjectRela uProjectRela);
    }
}
