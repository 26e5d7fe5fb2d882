/*
 * Declares a WCF contract for TWGoodsIn records whose search and query results come back as lists
 * of Hashtable rather than typed entities. Saving takes the header, its TWGoodsInDetail lines and
 * a TWUnitAccount together in one call.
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
    public interface IWGoodsInService
    {
        [OperationContract]
        IList<Hashtable> SearchWGoodsIn(TWGoodsIn wGoodsIn);
        [OperationContract]
        IList<Hashtable> QueryWGoodsIn(TWGoodsIn wGoodsIn);
        [OperationContract]
        bool DeleteWGoodsIn(TWGoodsIn wGoodsIn);
        [OperationContract]
        bool UpdateWGoodsIn(TWGoodsIn wGoodsIn);
        /// <summary>
        /// All three arguments arrive in one request, and the method reports only a single bool for
        /// the whole save.
        /// </summary>
        [OperationContract]
        bool SaveWGoodsIn(TWGoodsIn wGoodsIn,List<TWGoodsInDetail> wGoodsInDetail,TWUnitAccount wUnitAccount);

        [OperationContract]
        String UpdateorAddWGoodsIn(TWGoodsIn obj);

        /// <summary>
        /// The only search here that takes a TWGoodsInDetail instead of a TWGoodsIn; it also
        /// returns Hashtable rows.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SearchWGoodsIn_begin(TWGoodsInDetail wGoodsInDetail);
        
    }
}
