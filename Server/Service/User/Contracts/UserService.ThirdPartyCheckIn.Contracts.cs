/*
 * Adds CreateOrder to the IUOrderService WCF contract implemented by UserService. It takes a
 * TUOrder and a TUGuest and hands back a Top.Api.Response.XhotelOrderAlipayfaceCreateResponse to
 * the client as its reply, so WCF must be able to serialise that type.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Apartment;
using MELREVIO.Server.Models.Baseinfo;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Response;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Verification;
using MELREVIO.Server.New.Model;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.MsgPush;
using log4net;
using log4net.Repository.Hierarchy;
using MsgPush.Contract.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MELREVIO.Server.WebService;
using MELREVIO.Server.Models.MELREVIO;
using System.Transactions;
using MELREVIO.Server.WebService.Jpush;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUOrderService
    {
        /// <summary>
        /// This operation returns the library response object itself, where the others return
        /// strings, bools or models.
        /// </summary>
        [OperationContract]
        Top.Api.Response.XhotelOrderAlipayfaceCreateResponse CreateOrder(TUOrder order, TUGuest client);
    }
}
