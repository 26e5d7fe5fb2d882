/*
 * Declares the main event operations and the events' point-exchange room log, along with the
 * standard check-in analysis save. It also adds two Hashtable queries on IHotelService. Event
 * maintenance reports success as a bool, while the log save and analysis save return strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.Data;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service;
using MELREVIO.Server.BusinessDataAccessFacade;
using System.Collections;
using MELREVIO.Server.Common;
using log4net;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel;
using System.Transactions;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHCheckinAnalysisbyStandandServive
    {
        /// <summary>
        /// Completes IHCheckinAnalysisbyStandandServive next to its search, delete and update
        /// declarations in the report contracts.
        /// </summary>
        [OperationContract]
        string SaveHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis);
    }

    public partial interface IHEventMainService
    {
        /// <summary>
        /// Event CRUD uses THEventMain as both filter and record, and reports writes as bool.
        /// </summary>
        [OperationContract]
        List<THEventMain> SearchTHEventMain(THEventMain thEventMain);

        [OperationContract]
        bool DeleteTHEventMain(THEventMain thEventMain);

        [OperationContract]
        bool UpdateTHEventMain(THEventMain thEventMain);

        [OperationContract]
        bool SaveTHEventMain(THEventMain thEventMain);

        /// <summary>
        /// Event point operations use the same THEventMain model, with separate operation names for
        /// search, save and delete.
        /// </summary>
        [OperationContract]
        List<THEventMain> SearchTHEventMainByEventPoint(THEventMain thEventMain);

        [OperationContract]
        List<THEventMain> SelectTHEventMainByEventRoom(THEventMain thEventMain);

        [OperationContract]
        bool SaveTHEventMainByEventPoint(THEventMain thEventMain);

        /// <summary>
        /// PageUtil is passed by ref, so WCF sends it with the request and returns the service's
        /// copy in the reply, replacing the caller's object with the deserialized instance.
        /// </summary>
        [OperationContract]
        IList<THEventMain> SearchTHEventMainpPage(THEventMain thEventMain, ref PageUtil pageUtil);

        /// <summary>
        /// The room-price page uses the same ref PageUtil round trip as the event page above.
        /// </summary>
        [OperationContract]
        IList<THEventMain> SearchTHEventMainByRoomPricePage(THEventMain thEventMain, ref PageUtil pageUtil);

        [OperationContract]
        bool SaveTHEventMainByRoomPrice(THEventMain thEventMain);

        [OperationContract]
        bool DeleteTHEventMainByEventPoint(THEventMain thEventMain);
    }

    public partial interface IHotelService
    {
        /// <summary>
        /// Both queries take and return Hashtables, so filter and column keys are fixed only by
        /// agreement with the implementation.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryTHEventExchInfo(Hashtable hashtable);

        [OperationContract]
        IList<Hashtable> QueryTHEventRoomInfo(Hashtable hashtable);
    }

    public partial interface IHEventPointExchRoomLogService
    {
        [OperationContract]
        string SaveTHEventPointExchRoomLog(THEventPointExchRoomLog THEventPointExchRoomLog);

        /// <summary>
        /// This page takes PageUtil by value, unlike the event searches, so paging data changed by
        /// the service returns only inside the Page.
        /// </summary>
        [OperationContract]
        Page<THEventPointExchRoomLog> SearchTHEventPointExchRoomLog(THEventPointExchRoomLog thEventPointExchRoomLog, PageUtil pageUtil);
    }
}
