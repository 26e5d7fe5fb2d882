/*
 * Declares further room operations on IRRoomService, along with the full contracts for buildings
 * and room types. The room operations take a TRRoom, or a list of them for the batch clean, and
 * all but the paged query return a string. The building and room-type contracts share one pattern:
 * Search returns typed lists, Query returns Hashtable rows, and Delete, Update and Save return
 * strings.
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
        string UpdateRRoom_Job(TRRoom rRoom);

        /// <summary>
        /// Takes a list of rooms and one cleanPerson for all of them in a single request, instead
        /// of one MakeCleanRoom call per room.
        /// </summary>
        [OperationContract]
        string MakeCleanRoomByBath(List<TRRoom> rRoom, string cleanPerson);

        [OperationContract]
        string MakeCleanRoom_Job(TRRoom rRoom,string cleanPerson);

        [OperationContract]
        string UpdateRoomLock(TRRoom rRoom);

        [OperationContract]
        string DeleteRRoom(TRRoom rRoom);

        /// <summary>
        /// The only paged room query in these contracts; results come back as a Page of Hashtable
        /// rows for the PageUtil the caller sends.
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryRoomManageInfoPage(TRRoom rRoom, PageUtil pageUtil);
    }

    public partial interface IRBuildingService
    {
        [OperationContract]
        List<TRBuilding> SearchRBuilding(TRBuilding rBuilding);

        [OperationContract]
        IList<Hashtable> QueryRBuilding(TRBuilding rBuilding);

        [OperationContract]
        string DeleteRBuilding(TRBuilding rBuilding);

        [OperationContract]
        string UpdateRBuilding(TRBuilding rBuilding);

        [OperationContract]
        string SaveRBuilding(TRBuilding rBuilding);

        [OperationContract]
        string UpdateorAddRBuilding(TRBuilding obj);
    }

    public partial interface IRRoomTypeService
    {
        [OperationContract]
        List<TRRoomType> SearchRRoomType(TRRoomType rRoomType);

        [OperationContract]
        IList<Hashtable> QueryRRoomType(TRRoomType rRoomType);

        /// <summary>
        /// Takes a TRRoomType but returns Hashtable rows rather than room types.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SelectAllStandardByRoomType(TRRoomType rRoomType);

        [OperationContract]
        string DeleteRRoomType(TRRoomType rRoomType);

        [OperationContract]
        string UpdateRRoomType(TRRoomType rRoomType);

        [OperationContract]
        string SaveRRoomType(TRRoomType rRoomType);
    }
}
