/*
 * Adds to IHAccounts an operation taking a THAccounts with flag and info strings and returning a
 * string, and adds to IHotelService two calls that take a TUOrder with a hotel name string, the
 * void one also taking a TRRoom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Business;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.ExceptionHandling;
using MELREVIO.Server.Models.User;
using System.ServiceModel.Web;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Silverler;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        [OperationContract]
        string SaveRichTeamHAccounts(THAccounts hAccounts, string flag,string info);
    }

    public partial interface IHotelService
    {
        /// <summary>
        /// Void and not one-way, so the caller still waits and receives any fault.
        /// </summary>
        [OperationContract]
        void OperaItvSystemRoom(TUOrder order, string hotelname, TRRoom room);

        [OperationContract]
        string OperationPrecess(TUOrder u_order, string hotelname);
    }
}
