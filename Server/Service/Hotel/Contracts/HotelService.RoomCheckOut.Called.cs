/*
 * Adds to ISaveOutService a WCF operation that takes one TUOrder with a hotel code and a
 * third-party type string and returns a CheckOutResponse, matching OutUnionRoom, which takes a
 * list of orders with the same two strings and the same response type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess.SqlserverSource.Hotel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Room;
using MsgPush.Contract.Enums;
using MELREVIO.Server.NewModel.Hotel;
using System.Net.Sockets;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Models.User;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface ISaveOutService
    {
        [OperationContract]
        CheckOutResponse SaveCheckOutCustomer(TUOrder tuOrder, string hotelCode, string thirdType);
    }
}
