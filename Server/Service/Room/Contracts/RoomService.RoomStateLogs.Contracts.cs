/*
 * Declares WCF operations for special rooms, special-room prices, room state logs, anomaly lookups
 * and three room order queries. All of them sit on interfaces implemented by RoomService. Typed
 * Search operations return lists of their entity, while Query operations return IList<Hashtable>
 * rows. Room state logs also get a paged search that takes a PageUtil and returns a Page. This is
 * the same pairing of rows and PageUtil that RoomService builds in QueryRoomManageInfoPage.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User;
using Quartz.Impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.Base;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess.Impl;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Business;
using MELREVIO.Server.Service.Room.Impl;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRSpecialRoomService
    {
        /// <summary>
        /// Special rooms get delete, update and save here. Their two searches are declared on
        /// IRSpecialRoomService in the hour and special room contract files.
        /// </summary>
        [OperationContract]
        string DeleteRSpecialRoom(TRSpecialRoom rSpecialRoom);

        [OperationContract]
        string UpdateRSpecialRoom(TRSpecialRoom rSpecialRoom);

        [OperationContract]
        string SaveRSpecialRoom(TRSpecialRoom rSpecialRoom);
    }

    public partial interface IRSpecialRoomPriceService
    {
        [OperationContract]
        List<TRSpecialRoomPrice> SearchRSpecialRoomPrice(TRSpecialRoomPrice rSpecialRoomPrice);

        [OperationContract]
        string DeleteRSpecialRoomPrice(TRSpecialRoomPrice rSpecialRoomPrice);

        /// <summary>
        /// Takes a list of TRSpecialRoomPrice, so several prices are saved in one request, while
        /// search and delete each take a single price object.
        /// </summary>
        [OperationContract]
        string SaveRSpecialRoomPrice(List<TRSpecialRoomPrice> trHourRoomPrices);
    }

    public partial interface IRRoomService
    {
        /// <summary>
        /// The three order queries each take a TRRoom as their filter and return Hashtable rows
        /// rather than typed objects.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryRoomOrder(TRRoom rRoom);

        [OperationContract]
        IList<Hashtable> QueryRoomOrderInfo(TRRoom rRoom);

        [OperationContract]
        IList<Hashtable> QueryRoomReserveInfo(TRRoom rRoom);
    }

    public partial interface IRRoomStateLogService
    {
        /// <summary>
        /// The paged search takes a PageUtil alongside the filter, and its Page result carries both
        /// the rows and that PageUtil.
        /// </summary>
        [OperationContract]
        Page<TRRoomStateLog> SearchRRoomStateLogPage(TRRoomStateLog rRoomStateLog, PageUtil pageUtil);

        [OperationContract]
        List<TRRoomStateLog> SearchRRoomStateLog(TRRoomStateLog rRoomStateLog);

        [OperationContract]
        IList<Hashtable> QueryRRoomStateLog(TRRoomStateLog rRoomStateLog);

        [OperationContract]
        string DeleteRRoomStateLog(TRRoomStateLog rRoomStateLog);

        [OperationContract]
        string UpdateRRoomStateLog(TRRoomStateLog rRoomStateLog);

        [OperationContract]
        string SaveRRoomStateLog(TRRoomStateLog rRoomStateLog);
    }

    public partial interface IRAnomalyService
    {
        /// <summary>
        /// The anomaly search and query read anomaly records, which are written through
        /// SaveRAnomaly, UpdateRAnomaly and DeleteRAnomaly on the same interface in the repair plan
        /// contracts.
        /// </summary>
        [OperationContract]
        List<TRAnomaly> SearchRAnomaly(TRAnomaly rAnomaly);

        [OperationContract]
        IList<Hashtable> QueryRAnomaly(TRAnomaly rAnomaly);
    }
}
