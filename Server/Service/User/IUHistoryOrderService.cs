/*
 * WCF contract over TUHistoryOrder history order records. Reads include a list, a string-to-string
 * dictionary, a phone-based search with its own TUHistoryOrderByPhone type, LS_ and Ls_ prefixed
 * list and page variants, a plain page variant and an untyped Hashtable query. Writes are save, a
 * second save named SaveUHistoryOrder_into, update and delete, each returning bool.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Order;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// SearchUHistoryOrder and LS_SearchUHistoryOrder have identical signatures, as do
    /// Ls_SearchUHistoryOrderByPage and SearchUHistoryOrderByPage; WCF needs distinct operation
    /// names, so the prefix separates them. The prefix is LS_ on one and Ls_ on the other, and
    /// clients must match each spelling exactly.
    /// </summary>
    [ServiceContract]
    public interface IUHistoryOrderService
    {
        ///<summary>
        ///查询历史订单表
        ///</summary>
        [OperationContract]
        List<TUHistoryOrder> SearchUHistoryOrder(TUHistoryOrder uHistoryOrder);

        /// <summary>
        /// 查询历史订单表 Dictionary
        /// </summary>
        [OperationContract]
        Dictionary<string, string> SearchUHistoryOrderDic(TUHistoryOrder uHistoryOrder);

        /// <summary>
        /// 通过手机搜索查询历史订单表 ByPhone
        /// </summary>
        [OperationContract]
        List<TUHistoryOrderByPhone> SearchUHistoryOrderByPhone(TUHistoryOrderByPhone uHistoryOrder);

        ///<summary>
        ///查询历史订单表
        ///</summary>
        [OperationContract]
        List<TUHistoryOrder> LS_SearchUHistoryOrder(TUHistoryOrder uHistoryOrder);

        ///<summary>
        ///查询历史订单表 Page
        ///</summary>
        [OperationContract]
        Page<TUHistoryOrder> Ls_SearchUHistoryOrderByPage(TUHistoryOrder uHistoryOrder, PageUtil pageUtil);

        /// <summary>
        /// 查询Xml
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUHistoryOrder(TUHistoryOrder uHistoryOrder);

        ///<summary>
        ///删除历史订单表
        ///</summary>
        [OperationContract]
        bool DeleteUHistoryOrder(TUHistoryOrder uHistoryOrder);

        ///<summary>
        ///更新历史订单表
        ///</summary>
        [OperationContract]
        bool UpdateUHistoryOrder(TUHistoryOrder uHistoryOrder);

        ///<summary>
        ///保存历史订单表
        ///</summary>
        [OperationContract]
        bool SaveUHistoryOrder(TUHistoryOrder uHistoryOrder);

        ///<summary>
        ///保存历史订单表
        ///</summary>
        [OperationContract]
        bool SaveUHistoryOrder_into(TUHistoryOrder uHistoryOrder);

        ///<summary>
        ///历史订单分页查询
        ///</summary>
        [OperationContract]
        Page<TUHistoryOrder> SearchUHistoryOrderByPage(MELREVIO.Server.Models.User.TUHistoryOrder uHistoryOrder, PageUtil page);
    }
}
