/*
 * Adds a change-room operation keyed by order number to IUUserService, and GetOrderPrice, keyed by
 * a relation code, to IUOrderService; both return strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using Top.Api.Response;
using MELREVIO.Server.Models.AliXmlService;
using System.ServiceModel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.NewModel.ZhongHui;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        [OperationContract]
        string QunarChangeRoom(string orderNO);
    }

    public partial interface IUOrderService
    {
        /// <summary>
        /// The price comes back as a string, not a decimal, so callers needing a number must parse
        /// it.
        /// </summary>
        [OperationContract]
        string GetOrderPrice(string relaCode);
    }
}
