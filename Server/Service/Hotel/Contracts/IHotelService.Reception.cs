/*
 * Declares four IHotelService operations. One takes a list of orders with a decimal amount, one
 * takes two account lists with a TUOrderRela and returns a string, and two take a THAccounts
 * filter and return Hashtable rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string AlneRiaOrderFlashCheckOut(List<TUOrder> orderList, decimal amount);

        [OperationContract]
        string SavePartialAccounts(List<THAccounts> checkOutAccountsList, List<THAccounts> transferAccountsList, TUOrderRela uOrderRela);

        [OperationContract]
        List<Hashtable> SearchRefundAccounts(THAccounts hAccounts);

        [OperationContract]
        List<Hashtable> SelectTHAccountsSingleYuee(THAccounts hAccounts);
    }
}
