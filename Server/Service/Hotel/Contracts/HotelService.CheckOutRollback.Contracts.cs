/*
 * Adds the invoicing-account save and check-out rollback operations to IHotelService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Transactions;
using System.ServiceModel.Activation;
using MELREVIO.Server.Service.Hotel.Trans;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Business.Common.SysMessages.Impl;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Pos;
using System.Threading;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Takes the whole account list in one request and returns a string outcome.
        /// </summary>
        [OperationContract]
        String SaveInvoicingAddAccount(List<THAccounts> hAccountslist);

        /// <summary>
        /// The order, relation key and group mark travel by value; the Boolean reply is the only
        /// signal of whether the rollback happened.
        /// </summary>
        [OperationContract]
        Boolean RoolBackCheckOut(String orderRela, TUOrder order, String groupMark);
    }
}
