/*
 * Declares four request-reply WCF operations on the partial contracts IHAccounts and
 * IHotelService. These members join the ones declared for the same interfaces in the neighbouring
 * contract files, so each operation name has to stay unique across all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Loggers;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Order;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Loggers;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Sms;
using System.Web;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// The account object reaches the service as a deserialized copy. Changes the service makes
        /// to it never reach the caller, who sees only the returned string.
        /// </summary>
        [OperationContract]
        string SaveFreeHAccounts(THAccounts hAccounts);

        [OperationContract]
        string SaveOtherHAccounts(THAccounts hAccounts);
    }

    public partial interface IHotelService
    {
        [OperationContract]
        decimal SelectGuaranteeMoney(THAccounts hAccounts);

        /// <summary>
        /// Each of the four objects is a separate message part, so any of them can arrive null
        /// independently of the others.
        /// </summary>
        [OperationContract]
        string SaveGoInvoic(TUOrderRela uOrderRela, TUOrder Order, TRRoom Room, TUHistoryOrder historyOrder);
    }
}
