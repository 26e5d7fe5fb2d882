/*
 * Declares a WCF contract for TWGoodsCategory records with search, save, update, delete and a
 * combined update-or-add call.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using MELREVIO.Server.Models.Depot;

namespace MELREVIO.Server.Service.Depot
{
    [ServiceContract]
    public interface IWGoodsCategoryService
    {
        [OperationContract]
        List<TWGoodsCategory> SearchWGoodsCategory(TWGoodsCategory wGoodsCategory);
        [OperationContract]
        bool SaveWGoodsCategory(TWGoodsCategory wGoodsCategory);
        [OperationContract]
        bool UpdateWGoodsCategory(TWGoodsCategory wGoodsCategory);
        /// <summary>
        /// Unlike the delete calls in the sibling detail contracts, this returns a string instead
        /// of a bool, so callers check the text rather than a flag.
        /// </summary>
        [OperationContract]
        string DeleteWGoodsCategory(TWGoodsCategory wGoodsCategory);
        [OperationContract]
        String UpdateorAddWGoodsCategory(TWGoodsCategory obj);
    }
}
