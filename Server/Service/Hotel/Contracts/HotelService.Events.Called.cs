/*
 * Adds a room-type event search to IHEventMainService.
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
    public partial interface IHEventMainService
    {
        /// <summary>
        /// The filter is a THEventMainByRoomType, but the results are THEventMain rows, the same
        /// type the other event searches return.
        /// </summary>
        [OperationContract]
        IList<THEventMain> SearchTHEventMainList(THEventMainByRoomType thEventByRoomType);
    }
}
