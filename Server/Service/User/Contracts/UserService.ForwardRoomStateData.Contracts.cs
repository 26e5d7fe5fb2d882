/*
 * Declares forward room-state queries on IUUserService. Single-date queries by room type, by room,
 * or for a given hotel code return FWardRoomState. A date-range query by room type and member type
 * returns forwardRoomState.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Web;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User.Contract;
using System.ServiceModel;
using MELREVIO.Server.Models.Customer;
using MELREVIO.Server.Service.Utility;
using System.Transactions;
using MELREVIO.Server.Models.PassBook;
using MELREVIO.Server.WexinPay.model;
using MELREVIO.Server.Service.Exceptions;
using MELREVIO.Server.BusinessDataAccessFacade;
using System.Linq;
using System.Web;
using MELREVIO.Server.Service.PrintLan;
using System.Web.Script.Serialization;
using MELREVIO.Server.UploadHelper;
using MELREVIO.Server.Models.GoodsManagement;
using MELREVIO.Server.JTPush;
using MELREVIO.Server.Models.Parking;
using log4net;
using MELREVIO.Server.Models.LinkHotel;
using MELREVIO.Server.IM;
using System.Data;
using MELREVIO.Server.NewModel.WeiWang.Request;
using MELREVIO.Server.NewModel.WeiWang.Response;
using MELREVIO.Server.Models.WeiWang.Request;
using MELREVIO.Server.Models.WeiWang.Response;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Core.BaseClass;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        /// <summary>
        /// Takes only a begin date, unlike the _ww variant, which adds an end date and a member
        /// type.
        /// </summary>
        [OperationContract]
        List<FWardRoomState> GetForwardRoomStateData(DateTime beginDate, TRRoomType roomType);

        [OperationContract]
        List<forwardRoomState> GetForwardRoomStateData_ww(DateTime beginDate,DateTime endDate, TRRoomType roomType,TUMemberType membertype);

        /// <summary>
        /// Same as GetForwardRoomStateData, plus a hotelcode string that selects the hotel.
        /// </summary>
        [OperationContract]
        List<FWardRoomState> GetLinkForwardRoomStateData(DateTime beginDate, TRRoomType roomType,string hotelcode);

        /// <summary>
        /// Filters by a TRRoom instead of a TRRoomType. Compare SelectFwardRoomStates in
        /// UserService.DestineRoomState.Contracts.cs.
        /// </summary>
        [OperationContract]
        List<FWardRoomState> SelectFwardRoomStateByRoomCode(DateTime _checkintime, TRRoom _room);
    }
}
