/*
 * Adds a Hashtable search and a string-returning update-or-add operation for TUReserveRoom to the
 * IUReserveRoomService contract.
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
    public partial interface IUReserveRoomService
    {
        [OperationContract]
        IList<Hashtable> SearchUReserveRoom(TUReserveRoom uReserveRoom);

        /// <summary>
        /// Sits beside UpdateorAddUReserveRoom_wd, which has the same parameter and return types,
        /// so clients choose between them only by operation name.
        /// </summary>
        [OperationContract]
        string UpdateorAddUReserveRoom(TUReserveRoom tuReserveRoom);
    }
}
