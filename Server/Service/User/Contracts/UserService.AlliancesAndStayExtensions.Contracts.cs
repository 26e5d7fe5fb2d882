/*
 * Declares IUUserService operations for alliance membership, room managers and pro-lived
 * processing of orders, plus one batch call on the partial IBreakFastService contract.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Activation;
using BusinessDataAccessFacade;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Lock;
using MELREVIO.Server.Common.PMS;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Model;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.ExceptionsEx;
using MELREVIO.Server.DataAccess.BusinessFacade;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Pos;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.NewService.Common;
using MELREVIO.Server.NewService.Common.Message.Contract;
using WeChat.Contract;
using MELREVIO.Server.NewModel.New;
using MELREVIO.Server.Common.WSBusiness;
using MELREVIO.Server.Common.Operator;
using MELREVIO.Server.Models.Activity;
using MELREVIO.Server.Models.Login;
using MELREVIO.Server.Models.Status;
using MELREVIO.Server.Models.Goods;
using MELREVIO.Server.Models.Parking;
using MELREVIO.Server.Models.Project;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Staff;
using MELREVIO.Server.NewModel.WriteOff;
using Account.Contract;
using MELREVIO.Server.NewModel.XieZhu;
using MELREVIO.Server.NewModel.XieZhu.Request;
using MELREVIO.Server.Common.Systems;
using MELREVIO.Server.Common.Enum;
using MELREVIO.Server.DataAccess.WriteOffDataAccess;
using MELREVIO.Server.Models.WriteOff;
using MELREVIO.Server.NewModel.Sys;
using MELREVIO.Server.NewCommon.BaseDal;
using WeCenterMobile.Security.RSA;
using User = MELREVIO.Server.Service.Common.User;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        /// <summary>
        /// The main order number is passed separately from orderNoList.
        /// </summary>
        [OperationContract]
        string SaveAllianceRoom(string mainOrderNo, List<string> orderNoList);

        [OperationContract]
        string QuitAlliance(List<string> orderNoList);

        /// <summary>
        /// Takes a single relaCode, while QuitAlliance takes a list of order numbers.
        /// </summary>
        [OperationContract]
        string DismissAlliance(string relaCode);

        [OperationContract]
        void SetRoomManager(List<TUOrder> listorder);

        /// <summary>
        /// Four out parameters return extra results. WCF sends them back in the reply along with
        /// the string, and the implementation must assign every one before returning normally.
        /// </summary>
        [OperationContract]
        string SaveProLived(List<ProliveOrder> listorder, out Dictionary<string, bool> resultroomtypes, out string resultroomtip, out string thirdresult, out List<ProliveOrder> listproorder);

        /// <summary>
        /// Like SetRoomManager, this is void and takes a list, so per-order outcomes are not
        /// reported back.
        /// </summary>
        [OperationContract]
        void ThirdPolived(List<TUOrder> listorder);

        /// <summary>
        /// Handles a single order with an explicit hotelCode instead of a list.
        /// </summary>
        [OperationContract]
        void XiezhuProLived(TUOrder order,string hotelCode);
    }

    public partial interface IBreakFastService
    {
        /// <summary>
        /// Belongs to IBreakFastService, whose other members are in UserService.Contracts.cs. It
        /// takes the whole order list and a userId.
        /// </summary>
        [OperationContract]
        void ListSnedBreakFast(List<TUOrder> listorder, string userId);
    }
}
