/*
 * Declares confirm and refuse operations on IUReserveService and the bulk of IUReserveRoomService,
 * with lookups, Hashtable queries, and save, update and delete. It also adds a paged destine room
 * search to IUUserService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.BussinessFacade;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Hotel.Data;
using MELREVIO.Server.Models.Land;
using MELREVIO.Server.Models.Menu;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using System.Linq;
using MELREVIO.Server.Business;
using User = MELREVIO.Server.Service.Common.User;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUReserveService
    {
        [OperationContract]
        string ConfirmUReserve(TUReserve uReserve);

        /// <summary>
        /// Refusal carries both a reasonType and a free-text reason alongside the reservation,
        /// while ConfirmUReserve needs only the reservation.
        /// </summary>
        [OperationContract]
        string RefuseUReserve(TUReserve uReserve,string reasonType,string reason);
    }

    public partial interface IUReserveRoomService
    {
        [OperationContract]
        IList<Hashtable> SelectDestineRoom(TUReserve uReserve);

        [OperationContract]
        IList<Hashtable> QueryReserveRoomInfo(TUReserveRoom uReserveRoom);

        [OperationContract]
        IList<Hashtable> QueryUReserveRoom(TUReserveRoom uReserveRoom);

        [OperationContract]
        string SaveUReserveRoom(TUReserveRoom uReserveRoom);

        [OperationContract]
        string UpdateUReserveRoom(TUReserveRoom uReserveRoom);

        [OperationContract]
        string DeleteUReserveRoom(TUReserveRoom uReserveRoom);

        [OperationContract]
        string UpdateorAddUReserveRoom_wd(TUReserveRoom obj);
    }

    public partial interface IUUserService
    {
        /// <summary>
        /// Takes its filter as a plain Hashtable rather than a model, so the keys and value types
        /// it expects are set by the implementation, and those values must be serializable by WCF.
        /// </summary>
        [OperationContract]
        Page<Hashtable> SelectDestineRoomInfo(Hashtable hasTable, PageUtil pageUtil);
    }
}
