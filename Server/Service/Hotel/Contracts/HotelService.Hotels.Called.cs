/*
 * Declares three IHotelService operations that exchange THHotel objects by value: two searches
 * returning lists and one update returning bool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Interface;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Space;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.DataAccess.Util;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Cashier;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Business.Util;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Union;
using log4net;
using System.Threading;
using MELREVIO.Server.Business.Impl;
using MELREVIO.Server.Service.RegisterCode;
using MELREVIO.Server.Models.Hotel.HttpResult;
using MELREVIO.Server.Service.Collect;
using MELREVIO.Server.Service.Common.HttpHelper;
using MELREVIO.Server.Factory.Factory;
using MELREVIO.Server.Service.Common.CA;
using F2FPayDll;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        List<THHotel> SearchHHotel(THHotel hHotel);

        /// <summary>
        /// Takes and returns the same types as SearchHHotel. Every hotel in the reply is a new
        /// deserialized object on the client.
        /// </summary>
        [OperationContract]
        List<THHotel> SearchHHotel_qly(THHotel hHotel);

        /// <summary>
        /// The _qly, _Server and _Sql variants of this update sit with IHotelService in the
        /// neighbouring contract file. All of them take a THHotel and return bool.
        /// </summary>
        [OperationContract]
        bool UpdateHHotel(THHotel hHotel);
    }
}
