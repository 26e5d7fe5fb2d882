/*
 * Declares room-state queries over a date range and for today on IUReserveRoomService, and forward
 * room-state queries by check-in time on IUUserService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.User;
using System.Resources;
using log4net;
using MELREVIO.Server.Service.User.Impl;
using MELREVIO.Server.Models.Room;
using Apache.NMS.ActiveMQ;
using Apache.NMS;
using System.ServiceModel;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUReserveRoomService
    {
        /// <summary>
        /// orderno and hotelcode default to null, so callers may pass only the date range.
        /// </summary>
        [OperationContract]
        List<DestineRoomState> SelectDestineRoomState(DateTime starttime, DateTime endtime, string orderno = null, string hotelcode = null);

        [OperationContract]
        List<Hashtable> GetTodayReserveRoomNum(string hotelcode);
    }

    public partial interface IUUserService
    {
        [OperationContract]
        List<FWardRoomState> SelectFwardRoomTypeStates(DateTime _checkintime);

        /// <summary>
        /// Narrows the room-type-level query to one TRRoomType.
        /// </summary>
        [OperationContract]
        List<FWardRoomState> SelectFwardRoomStates(DateTime _checkintime, TRRoomType _rtype);
    }
}
