/*
 * Declares a WCF contract for TWGoodsOut records. Search and query results come back as lists of
 * Hashtable rather than typed entities.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using MELREVIO.Server.Models.Depot;
using System.Collections;

namespace MELREVIO.Server.Service.Depot
{
    [ServiceContract]
    public interface IWGoodsOutService
    {
        [OperationContract]
        IList<Hashtable> SearchWGoodsOut(TWGoodsOut wGoodsOut);
        [OperationContract]
        IList<Hashtable> QueryWGoodsOut(TWGoodsOut wGoodsOut);
        [OperationContract]
        bool DeleteWGoodsOut(TWGoodsOut wGoodsOut);
        [OperationContract]
        bool UpdateWGoodsOut(TWGoodsOut wGoodsOut);
        /// <summary>
        /// Saving sends the header, its TWGoodsOutDetail lines and a TWUnitAccount in one request,
        /// and one bool reports the outcome of the whole call.
        /// </summary>
        [OperationContract]
        bool SaveWGoodsOut(TWGoodsOut wGoodsOut, List<TWGoodsOutDetail> wGoodsOutDetail, TWUnitAccount wUnitAccount);

        [OperationContract]
        String UpdateorAddWGoodsOut(TWGoodsOut obj);
    }
}
