/*
 * Adds two operations to the partial IRRoomService contract, which is spread over several parts;
 * both take a TRRoom and return a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Mapping;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.QueryParms;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Service.Room.Impl;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRRoomService
    {
        [OperationContract]
        string UpdateRRoom_code(TRRoom rRoom);

        /// <summary>
        /// Takes one room plus a cleanPerson string. The batch and job variants in another part
        /// take the same extra argument.
        /// </summary>
        [OperationContract]
        string MakeCleanRoom(TRRoom rRoom, string cleanPerson);
    }
}
