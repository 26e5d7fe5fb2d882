/*
 * Declares charge undo and credit check-in settlement operations on IHotelService, each returning
 * a string outcome.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using Top.Api.Request;
using Top.Api.Response;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string SaveUndoCharge(string orderNo);

        /// <summary>
        /// Room fees and other fees are separate decimal arguments, so the split is fixed by the
        /// caller.
        /// </summary>
        [OperationContract]
        string CreditCheckInSettle(TUOrder tuOrder, decimal totalRoomFee, decimal otherFee);

        /// <summary>
        /// Cancellation is keyed by a long tid, with the reason as free text.
        /// </summary>
        [OperationContract]
        string CreditCheckInSettleCancel(long tid, string richReason);
    }
}
