/*
 * WCF contract for TULeaseManger hourly-room lease records: a list search, a Hashtable query, and
 * save, update, delete and update-or-add, with every write returning a string.
 */
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    [ServiceContract]
    public interface IULeaseMangerService
    {
        ///<summary>
        ///查询钟点房租约
        ///</summary>
        [OperationContract]
        List<TULeaseManger> SearchULeaseManger(TULeaseManger uLeaseManger);

        /// <summary>
        /// 查询Xml
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryULeaseManger(TULeaseManger uLeaseManger);

        ///<summary>
        ///删除钟点房租约
        ///</summary>
        [OperationContract]
        string DeleteULeaseManger(TULeaseManger uLeaseManger);

        ///<summary>
        ///更新钟点房租约
        ///</summary>
        [OperationContract]
        string UpdateULeaseManger(TULeaseManger uLeaseManger);

        ///<summary>
        ///保存钟点房租约
        ///</summary>
        [OperationContract]
        string SaveULeaseManger(TULeaseManger uLeaseManger);

        /// <summary>
        /// Combines save and update into one call on the same TULeaseManger type, written here with
        /// its full namespace.
        /// </summary>
        [OperationContract]
        string UpdateorAddULeaseManger(MELREVIO.Server.Models.User.TULeaseManger obj);
    }
}
