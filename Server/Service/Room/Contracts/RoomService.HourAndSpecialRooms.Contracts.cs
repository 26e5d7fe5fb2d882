/*
 * Adds WCF operations for hour rooms, hour-room prices and room types. Hour-room save, search,
 * update and delete, and the hour-room price operations, are declared on IRRoomService rather than
 * on IRRoomHourService. LS_SearchRSpecialRoom is added to IRSpecialRoomService, and
 * UpdateorAddRRoomType to IRRoomTypeService. RoomService implements all of these partial
 * interfaces, so every operation here is served by that one class.
 */
using MELREVIO.Server.Business.Interface;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess.BusinessDataAccessFacade;
using MELREVIO.Server.Models.Activity;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Menu;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Structure;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service;
using MELREVIO.Server.Service.User;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Pay;
using System.Web.Script.Serialization;
using User = MELREVIO.Server.Service.Common.User;
using MELREVIO.Server.Service.Room.Impl;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRRoomTypeService
    {
        [OperationContract]
        string UpdateorAddRRoomType(TRRoomType obj);
    }

    public partial interface IRRoomService
    {
        [OperationContract]
        string SaveRHourRoom(TRHourRoom trHourRoom);

        /// <summary>
        /// Has the same signature as SearchRHourRoom on IRRoomHourService but is exposed through
        /// IRRoomService.
        /// </summary>
        [OperationContract]
        List<TRHourRoom> LS_SearchRHourRoom(TRHourRoom trHourRoom);

        [OperationContract]
        string UpdateRHourRoom(TRHourRoom trHourRoom);

        [OperationContract]
        string DeleteRHourRoom(TRHourRoom trHourRoom);

        /// <summary>
        /// Prices are saved as a list in one request, while SearchRHourRoomPrice and
        /// DeleteRHourRoomPrice each take a single TRHourRoomPrice.
        /// </summary>
        [OperationContract]
        string SaveRHourRoomPrice(List<TRHourRoomPrice> trHourRoomPrices);

        [OperationContract]
        List<TRHourRoomPrice> SearchRHourRoomPrice(TRHourRoomPrice rHourRoomPrice);

        [OperationContract]
        string DeleteRHourRoomPrice(TRHourRoomPrice rHourRoomPrice);
    }

    public partial interface IRSpecialRoomService
    {
        [OperationContract]
        List<TRSpecialRoom> LS_SearchRSpecialRoom(TRSpecialRoom rSpecialRoom);
    }
}
