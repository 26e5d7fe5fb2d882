/*
 * Declares IHLinkService with one check and IHBusinessService with write and summary operations
 * over THBusiness. It also adds one THBusiness query to IHotelService and one to IHAccounts. Every
 * operation except GetLinkSystemControl takes a THBusiness.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Business;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHLinkService
    {
        /// <summary>
        /// Takes a code string and answers only with a bool.
        /// </summary>
        [OperationContract]
        bool GetLinkSystemControl(string code);
    }

    public partial interface IHBusinessService
    {
        [OperationContract]
        List<THBusiness> SearchHBusiness(THBusiness hBusiness);

        [OperationContract]
        IList<Hashtable> QueryHBusiness(THBusiness hBusiness);

        [OperationContract]
        IList<THBusiness> QuerySumBusinessForYear(THBusiness hBusiness);

        /// <summary>
        /// Unlike the bool writes on other contracts, all four THBusiness writes here return a
        /// string.
        /// </summary>
        [OperationContract]
        string DeleteHBusiness(THBusiness hBusiness);

        [OperationContract]
        string UpdateHBusiness(THBusiness hBusiness);

        [OperationContract]
        string SaveHBusiness(THBusiness hBusiness);

        [OperationContract]
        string UpdateorAddHBusiness(THBusiness obj);

        [OperationContract]
        IList<Hashtable> QuerySumBusinessReport(THBusiness hBusiness);

        /// <summary>
        /// Returns a single THSumBusiness, whereas QuerySumBusinessForYear returns a list of
        /// THBusiness.
        /// </summary>
        [OperationContract]
        THSumBusiness QuerySumBusiness(THBusiness hBusiness);
    }

    public partial interface IHotelService
    {
        [OperationContract]
        IList<THBusiness> QueryBusinessForAllHotel(THBusiness hBusiness);
    }

    public partial interface IHAccounts
    {
        /// <summary>
        /// Declared on IHAccounts, but it takes a THBusiness and returns a List of Hashtable rows.
        /// </summary>
        [OperationContract]
        List<Hashtable> QueryDailyAccounts(THBusiness hBusiness);
    }
}
