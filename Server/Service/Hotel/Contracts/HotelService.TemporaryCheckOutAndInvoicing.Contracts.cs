/*
 * Adds four IHotelService operations: two take a THAccounts list with a flag, an order number and
 * optional breakfast vouchers, one of them also an optional TUParkingManagement; one takes a
 * THAccounts list with a TUOrderRela; and one takes nothing and returns a TUOrderRela.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Core.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.SystemManager;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string SaveTemporary(List<THAccounts> hAccountslist, string flag, string orderNo, List<TUBreakfastVoucher> tuBreakFast = null);

        /// <summary>
        /// The null defaults help only callers that use this interface directly; clients generated
        /// from metadata send every argument explicitly.
        /// </summary>
        [OperationContract]
        string SaveTemporaryByAddParkingRecord(List<THAccounts> hAccountslist, string flag, string orderNo, List<TUBreakfastVoucher> tuBreakFast = null, TUParkingManagement pm = null);

        [OperationContract]
        TUOrderRela SaveTemporaryOrder();

        [OperationContract]
        string SaveInvoicing(List<THAccounts> hAccountslist, TUOrderRela uOrderRela);
    }
}
