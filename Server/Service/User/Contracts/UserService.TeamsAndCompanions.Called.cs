/*
 * Adds the OutTeam operation to the IUOrderService WCF contract implemented by UserService; it
 * takes a TUTeam and a list of order numbers and returns a string.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using log4net;
using MsgPush.Contract;
using MsgPush.Contract.Enum;
using MsgPush.Contract.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ServiceModel;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUOrderService
    {
        [OperationContract]
        string OutTeam(TUTeam team, List<string> orderNoList);
    }
}
