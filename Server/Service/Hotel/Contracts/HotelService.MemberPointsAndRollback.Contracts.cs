/*
 * Declares member-point, point-log and lookup operations on IHotelService, plus a void
 * business-saving operation on IHBusinessService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Models.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common;
using System.Transactions;
using MELREVIO.Server.Core.Common;
using Quartz;
using Quartz.Impl;
using System.Data.SqlClient;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using System.Collections;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Room;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// returnPoint is an out parameter. It is not sent in the request, and the client reads its
        /// value from the reply together with the bool.
        /// </summary>
        [OperationContract]
        bool ComputeMemberPoint(string memberAccNo, THAccounts accounts, out int returnPoint);

        [OperationContract]
        bool InsertMemberPointLog(string memberAccNo, TUOrder order, THAccounts accounts, int point);

        [OperationContract]
        Decimal GetAuto(string RelaCode,string OrderNo,string hotelCode);
    }

    public partial interface IHBusinessService
    {
        /// <summary>
        /// Although it returns nothing, the call is request-reply, so the client blocks until the
        /// service finishes.
        /// </summary>
        [OperationContract]
        void SaveBusiness(TUOrder Order,string hotelCode);
    }
}
