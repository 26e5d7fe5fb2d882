/*
 * Declares FilterRoom_third on IRRoomService, a WCF operation that returns a list of TRRoom. It
 * takes a start and end DateTime, a whole TRRoomType object and a hotel code. RoomService
 * implements IRRoomService, so the call is served there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Business.Room.Impl;
using MELREVIO.Server.Service.Room;
using System.Collections;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Logging;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Models.Room;
using log4net;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using System.ServiceModel.Web;
using System.Web;
using MELREVIO.Server.DataAccess;
using System.Data;
using System.Transactions;
using MELREVIO.Server.Core.Data;
using MELREVIO.Server.Models.Account;
using MELREVIO.Server.Models.Foundation;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Business.Account.Impl;
using MELREVIO.Server.Core.Helper;
using MELREVIO.Server.Service.Foundation.Impl;
using MELREVIO.Server.Service.Foundation;
using MELREVIO.Server.Models;
using BusinessDataAccessFacade;
using Constants = MELREVIO.Server.Common.Constants;
using MELREVIO.Server.Service.Room.Impl;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRRoomService
    {
        /// <summary>
        /// The hotel code is an explicit argument here, whereas many RoomService methods fill
        /// HotelCode from User.GetUser() instead. The room type arrives as a complete TRRoomType
        /// object rather than as a code.
        /// </summary>
        [OperationContract]
        List<TRRoom> FilterRoom_third(DateTime StartDate, DateTime EndDate, TRRoomType RoomType, string hotelcode);
    }
}
