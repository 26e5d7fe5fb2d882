/*
 * Adds to ISaveOutService an operation taking a list of TUOrder records, and to IHotelService a
 * void call taking one order, one room and two code strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.WebService;
using MsgPush.Contract;
using MsgPush.Contract.Enums;
using MsgPush.Contract.Model;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface ISaveOutService
    {
        /// <summary>
        /// The null default for thirdType applies only to callers that compile against this
        /// interface; a client built from service metadata must pass the argument itself.
        /// </summary>
        [OperationContract]
        string SaveOutTeam(List<TUOrder> tUOrder, bool flag, string hotelCode, string thirdType = null);
    }

    public partial interface IHotelService
    {
        [OperationContract]
        void ThirdPartyCommonMethod(TUOrder Order, TRRoom Room, string u_qlycode, string hotelCode);
    }
}
