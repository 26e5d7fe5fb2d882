/*
 * Adds two void operations to the IUUserService contract for sending Xiezhu information. One sends
 * a single TUGuest with its order number and hotel code, and the other sends a batch of
 * TuGuestByRoom entries under one hotel code.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Service.Impl;
using System.ServiceModel.Activation;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.LockCard;
using MELREVIO.Server.Service.Workspace.Message;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common.Filter;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Models.Room;
using Constants = MELREVIO.Server.Common.Constants;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        /// <summary>
        /// Being void and request-reply, these operations report failure to the caller only as
        /// faults.
        /// </summary>
        [OperationContract]
        void SendXiezhuGuestInfo(TUGuest uGuest, string orderNo, string hotelCode);

        [OperationContract]
        void SendXiezhuInfoByBatch(List<TuGuestByRoom> guestroom, string hotelCode);
    }
}
