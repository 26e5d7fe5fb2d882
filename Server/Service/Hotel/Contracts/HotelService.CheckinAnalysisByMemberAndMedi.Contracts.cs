/*
 * Declares the check-in analysis by member and by Medi, an order-sorting helper, and an IHAccounts
 * conversion of Hashtable rows into order relations.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using System;
using System.ServiceModel;
using MELREVIO.Server.NewModel.Hotel;
using System.Linq;
using System.Collections;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Both dates are nullable, so the contract accepts an open start or end; what a null range
        /// means is decided by the implementation.
        /// </summary>
        [OperationContract]
        List<CheckinAnalysisByMemberModel> CheckinAnalysisByMember(string hotelcode, DateTime? bgtime, DateTime? endtime);

        /// <summary>
        /// The three lists are ordinary parameters, so anything the service adds to normallist or
        /// mainlist is not returned to a remote caller; the operation returns nothing.
        /// </summary>
        [OperationContract]
        void HandleOrder(string hcode, ObservableCollection<TUOrderRela> rptaccounts, List<TUOrderRela> normallist, List<TUOrderRela> mainlist);

        [OperationContract]
        List<CheckinAnalysisByMemberModel> CheckinAnalysisByMedi(string hotelcode, DateTime? bgtime, DateTime? endtime);
    }

    public partial interface IHAccounts
    {
        /// <summary>
        /// Builds an ObservableCollection of order relations from Hashtable rows, whose keys must
        /// match what the implementation reads.
        /// </summary>
        [OperationContract]
        ObservableCollection<TUOrderRela> GetAnalysisByGuestAccounts(List<Hashtable> dic);
    }
}
