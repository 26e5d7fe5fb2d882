/*
 * WCF contract for TUMalePay member payment methods: a typed list search, an untyped Hashtable
 * query, and delete, update and save that each return bool.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// No operation takes PageUtil, so every search result comes back unpaged in a single response.
    /// </summary>
    [ServiceContract]
    public interface IUMalePayService
    {
        ///<summary>
        ///查询会员支付方式
        ///</summary>
        [OperationContract]
        List<TUMalePay> SearchUMalePay(TUMalePay uMalePay);

        /// <summary>
        /// 查询Xml
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUMalePay(TUMalePay uMalePay);

        ///<summary>
        ///删除会员支付方式
        ///</summary>
        [OperationContract]
        bool DeleteUMalePay(TUMalePay uMalePay);

        ///<summary>
        ///更新会员支付方式
        ///</summary>
        [OperationContract]
        bool UpdateUMalePay(TUMalePay uMalePay);

        ///<summary>
        ///保存会员支付方式
        ///</summary>
        [OperationContract]
        bool SaveUMalePay(TUMalePay uMalePay);
    }
}
