/*
 * Declares IRRoomService's room CRUD operations and three helpers that turn a code string into a
 * display string. RoomService's own state-change methods call SearchRRoom with a TRRoom holding
 * only HotelCode and RoomCode, or only Id, and take First() of the result. Its argument therefore
 * acts as a filter. Saving comes in a single form (SaveRRoom), a combined update-or-add form
 * (UpdateorAddRRoom) and list forms (BatchSaveRRoom, UpdateRRoomByBath).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using MELREVIO.Server.Core.Cache;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Run;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Pager;
using System.ServiceModel.Activation;
using MELREVIO.Server.Business.Client;
using MELREVIO.Server.Service.Authority;
using MELREVIO.Server.Service.Room.Extend;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using log4net;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.XieZhu.Request;
using MELREVIO.Server.Common;
using System.Threading;
using MELREVIO.Server.Service.Room.Impl;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRRoomService
    {
        /// <summary>
        /// Returns void but is not marked IsOneWay, so WCF still treats it as request-reply and the
        /// client waits for it to finish. newPrice is nullable.
        /// </summary>
        [OperationContract]
        void XiezhuChangeRoom(TUGuest mainguest, TUOrder order, TUOrder oldorder, decimal? newPrice, string hotelCode);

        [OperationContract]
        string SexIdToString(string sexid);

        [OperationContract]
        string OrderStateToDesc(string orderstate);

        [OperationContract]
        string OrderSourceToDesc(string orderstate);

        [OperationContract]
        List<TRRoom> SearchRRoom(TRRoom rRoom);

        [OperationContract]
        List<TRRoom> LS_SearchRRoom(TRRoom rRoom);

        /// <summary>
        /// QueryRRoom returns typed TRRoom objects, unlike the Query operations on the other
        /// contracts, which return Hashtable rows.
        /// </summary>
        [OperationContract]
        List<TRRoom> QueryRRoom(TRRoom rRoom);

        [OperationContract]
        string SaveRRoom(TRRoom rRoom);

        /// <summary>
        /// BatchSaveRRoom and UpdateRRoomByBath below take whole lists, so a client sends many
        /// rooms in one request.
        /// </summary>
        [OperationContract]
        string BatchSaveRRoom(List<TRRoom> rRooms);

        [OperationContract]
        string UpdateorAddRRoom(TRRoom rRoom);

        [OperationContract]
        string UpdateRRoomByBath(List<TRRoom> rRoomList);
    }
}
