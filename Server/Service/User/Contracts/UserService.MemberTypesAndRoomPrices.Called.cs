/*
 * Adds one operation to the IURoomPriceService contract that takes a list of TURoomPrice records
 * in a single call and returns a string result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Core.DataAccess.Factory;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Query;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Clock;
using MELREVIO.Server.Service.cs_mypms27;
using MELREVIO.Server.Service.DataOperation;
using MELREVIO.Server.Service.Employee_Mag_Ser;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.RegisterCode;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Job.SynRoomType;
using MELREVIO.Server.Service.Task.Implemention;
using MELREVIO.Server.Service.Unit;
using System.ServiceModel.Channels;
using User = MELREVIO.Server.Service.Common.User;
using Constants = MELREVIO.Server.Common.Constants;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IURoomPriceService
    {
        /// <summary>
        /// The whole list is serialized into one request message, so large lists are bounded by the
        /// binding's message size limits. The remaining IURoomPriceService operations are declared
        /// in the MemberTypesAndRoomPrices contract file.
        /// </summary>
        [OperationContract]
        string UpdateorAddURoomPrice(List<TURoomPrice> obj);
    }
}
