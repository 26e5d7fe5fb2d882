/*
 * Adds two operations to the partial IRRoomService contract. One filters rooms by a StartDate and
 * EndDate range together with room-type arguments. The other takes an order number, a source and a
 * target TRRoom, and pricing arguments, and returns a string.
 */
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Customer;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Privilege;
using MELREVIO.Server.Models.Reports;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.PingLianKeJi;
using MELREVIO.Server.NewModel.RegisterApi;
using MELREVIO.Server.NewModel.TvSystemApi;
using MELREVIO.Server.NewService.Room;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Customer;
using MELREVIO.Server.Service.Customer.Impl;
using MELREVIO.Server.Service.Customer.Util;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.Reports.Impl;
using MELREVIO.Server.Service.Room.Impl;
using MELREVIO.Server.Service.Room.Util;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.WebService;
using log4net;
using Quartz;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRRoomService
    {
        /// <summary>
        /// Takes a TRRoomType object and a separate selectRoomType string in addition to the date
        /// range.
        /// </summary>
        [OperationContract]
        List<TRRoom> FilterRoom(DateTime StartDate, DateTime EndDate, TRRoomType RoomType, string selectRoomType);

        /// <summary>
        /// newPrice is nullable, so a caller may send null. isHandPrice is an int rather than a
        /// bool, so the contract accepts any integer for it.
        /// </summary>
        [OperationContract]
        string ChangeRoom(string orderNo, TRRoom originRoom, TRRoom targetRoom, decimal? newPrice, int isHandPrice, string activity_code);
    }
}
