/*
 * WCF contract for TUMemberType member types: typed searches, delete and update-or-add that return
 * string, and an untyped query. Three _qly lookups each take a Hashtable filter and return
 * Hashtable rows, for member types, hourly-room prices and special room prices.
 */
using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// SearchUMemberType and LS_SearchUMemberType share one signature; WCF needs distinct operation
    /// names in a contract, so the prefix is what separates them.
    /// </summary>
    [ServiceContract]
    public interface IUMemberTypeService
    {
        ///<summary>
        ///查询系统会员类型
        ///</summary>
        [OperationContract]
        List<TUMemberType> SearchUMemberType(TUMemberType uMemberType);

        ///<summary>
        ///查询系统会员类型
        ///</summary>
        [OperationContract]
        List<TUMemberType> LS_SearchUMemberType(TUMemberType uMemberType);

        ///<summary>
        ///删除系统会员类型
        ///</summary>
        [OperationContract]
        string DeleteUMemberType(TUMemberType uMemberType);

        ///<summary>
        ///更新or保存系统会员类型
        ///</summary>
        [OperationContract]
        string UpdateorAddUMemberType(TUMemberType uMemberType);

        /// <summary>
        /// Returns untyped rows whose keys the compiler does not check.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUMemberType(TUMemberType uMemberType);

        /// <summary>
        /// 查询会员类型
        /// </summary>
        [OperationContract]
        List<Hashtable> SelectTUMemberType_qly(Hashtable hashtable);

        /// <summary>
        /// 查询钟点房价格
        /// </summary>
        [OperationContract]
        List<Hashtable> SelectTRHourRoomPrice_qly(Hashtable hashtable);

        /// <summary>
        /// 查询轻居特价
        /// </summary>
        [OperationContract]
        List<Hashtable> SelectTRSpecialRoomPrice_qly(Hashtable hashtable);
    }
}
