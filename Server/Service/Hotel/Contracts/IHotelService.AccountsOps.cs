/*
 * Declares merge, split and transfer operations on IHotelService. Merge and split each take one
 * THAccounts plus a list and return a string; transfer takes a list plus a TUOrder and returns a
 * bool.
 */
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string SaveMergeAcc(THAccounts hAccounts, List<THAccounts> hAccountsList);

        [OperationContract]
        string SaveSplitAcc(THAccounts hAccounts, List<THAccounts> splitAccountsList);

        [OperationContract]
        bool SaveTransferAccounts(List<THAccounts> hAccountsList, TUOrder uOrder);
    }
}
