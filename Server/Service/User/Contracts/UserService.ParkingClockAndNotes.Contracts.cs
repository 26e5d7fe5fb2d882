/*
 * Declares parking operations on IUParkingManagementService: save, save together with a THAccounts
 * record, renewal update and renewal lookup. It also adds to IUUserService a temporary save that
 * can carry parking and breakfast data, a paged living guest search, and parking lot search and
 * save. Types are written with full namespaces, such as
 * MELREVIO.Server.Models.User.TUParkingManagement and NewModel.User.TWParkingLots. These full
 * names fix which type is meant regardless of the many imported namespaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using System.Transactions;
using MELREVIO.Server.Business;
using MELREVIO.Server.Business.Facade;
using MELREVIO.Server.Core.Extentions;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Integration;
using MELREVIO.Server.Models.LifeCycle;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Parameter;
using MELREVIO.Server.Models.Restaurant;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Warehouse;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.User;
using log4net;
using Quartz;
using System.Security.Cryptography;
using Sytavan.Server.Common;
using Sytavan.Server.Common.Constants;
using MELREVIO.Server.Models.Sync;
using ALNOTIX.MsgPush.Contract;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUParkingManagementService
    {
        [OperationContract]
        bool SaveParkingManagement(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel);

        /// <summary>
        /// Unlike SaveParkingManagement, it takes a THAccounts alongside the parking record in the
        /// same call.
        /// </summary>
        [OperationContract]
        bool SaveParkingManagementByAutoInAccount(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel, THAccounts hAccounts);

        [OperationContract]
        bool UpdateParkingManagementByReNew(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel);

        [OperationContract]
        List<MELREVIO.Server.Models.User.TUParkingManagement> SearchParkingManagementRenewInfo(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel);
    }

    public partial interface IUUserService
    {
        /// <summary>
        /// The null defaults for tuBreakFast and pm apply only to C# callers compiling against this
        /// interface. WCF metadata does not carry C# default values, so generated proxies expose
        /// all five parameters as ordinary arguments.
        /// </summary>
        [OperationContract]
        String SaveTemporaryByAddParkingRecord(List<THAccounts> hAccountslist, string flag, string orderNo, List<TUBreakfastVoucher> tuBreakFast = null, MELREVIO.Server.Models.User.TUParkingManagement pm = null);

        [OperationContract]
        Page<MELREVIO.Server.NewModel.User.LivingGuest> SearchLivingGuestListPage(MELREVIO.Server.NewModel.User.LivingGuest LivingGuestModel, PageUtil page);

        [OperationContract]
        List<NewModel.User.TWParkingLots> SearchTWParkingLots(NewModel.User.TWParkingLots wParkingLots);

        [OperationContract]
        bool SaveTWParkingLots(NewModel.User.TWParkingLots wParkingLots);
    }
}
