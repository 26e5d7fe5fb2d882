/*
 * Declares IHotelService operations for costs, deposits, price catalogs, print data and reserve
 * data, plus one IUserService cost call. Most take a Hashtable or a single string parameter and
 * return a string, so the contract fixes no structure on either side and callers and service must
 * agree on keys and string format themselves. Only QueryRoomPriceByHotelCode and RoomPriceAnalysis
 * take typed arguments, and only RoomPriceAnalysis returns a typed list.
 */
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.NewModel.Base;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service.Base;
using Quartz;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string GetRoomCost(Hashtable param);

        [OperationContract]
        string GetGroupCost(Hashtable param);

        [OperationContract]
        string GetSjsCost(Hashtable param);

        [OperationContract]
        string GetZhjCost(Hashtable param);

        [OperationContract]
        string GetRoomDeposit(Hashtable param);

        [OperationContract]
        string QueryRoomPriceCatalogByRoomType(string getParameter);

        [OperationContract]
        string QueryRoomPriceCatalogByRoomType_Quick(string getParameter);

        /// <summary>
        /// Takes codes as strings and returns a string, whereas RoomPriceAnalysis takes typeCode
        /// and checkStandCode as ints and returns RoomPriceCatalog items.
        /// </summary>
        [OperationContract]
        string QueryRoomPriceByHotelCode(string typeCode, string customCode, string hotelCode, string checkStandCode, int days);

        [OperationContract]
        string PrintToCheckOut(string getParameter);

        [OperationContract]
        string PrintToChangeRoom(string getParameter);

        [OperationContract]
        string PrintDepositForChangeRoom(string getParameter);

        /// <summary>
        /// Void and not one-way, so the caller still waits for the service to finish.
        /// </summary>
        [OperationContract]
        void UpdateINVtoPrint(string isRoomALL, string sort, List<string> relatednoList);

        [OperationContract]
        string PrintToAdjustment(string getParameter);

        [OperationContract]
        string PrintToPayDeposit(string getParameter);

        [OperationContract]
        string GetReserveData(string getParameter);

        [OperationContract]
        string GetReserveDataByRoomType(string getParameter);

        [OperationContract]
        List<RoomPriceCatalog> RoomPriceAnalysis(int typeCode, string customCode, string hotelCode, string roomTypeCode, int days, int checkStandCode);
    }

    public partial interface IUserService
    {
        [OperationContract]
        string GetUserCost(Hashtable param);
    }
}
