/*
 * Adds one operation to IHotelService that takes a list of accounts and an order number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess.Facade;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// The list and orderNo are separate message parts.
        /// </summary>
        [OperationContract]
        string SaveNoShow(List<THAccounts> hAccounts, string orderNo);
    }
}
