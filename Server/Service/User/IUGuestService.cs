/*
 * WCF contract for TUGuest guest records. Reads come in several shapes: a typed list, a
 * phone-number search returning TUGuestByPhone, typed pages, a page with Hashtable in and
 * Hashtable out for free-form filters, and an untyped Hashtable list. Writes cover single save,
 * delete, update and a batch save.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// UpdateUGuest also takes an orderNo and an isEdit flag, tying a guest update to an order.
    /// SaveGuestByBatch takes TuGuestByRoom items, spelled with a lowercase u, which is a different
    /// type from TUGuest.
    /// </summary>
    [ServiceContract]
    public interface IUGuestService
    {
        ///<summary>
        ///查询入住客人
        ///</summary>
        [OperationContract]
        List<MELREVIO.Server.Models.User.TUGuest> SearchUGuest(MELREVIO.Server.Models.User.TUGuest uGuest);

        ///<summary>
        ///根据手机号查入住客人
        ///</summary>
        [OperationContract]
        List<MELREVIO.Server.Models.User.TUGuestByPhone> SearchUGuestByPhone(MELREVIO.Server.Models.User.TUGuest uGuest);

        ///<summary>
        ///查询入住客人Page
        ///</summary>
        [OperationContract]
        Page<TUGuest> SearchCheckInUGuest(TUGuest uGuest, PageUtil pageUtil);

        ///<summary>
        ///查询入住客人信息Page
        ///</summary>
        [OperationContract]
        Page<Hashtable> SearchCheckInUGuestInfo(Hashtable uGuest, PageUtil pageUtil);

        /// <summary>
        /// 查询Xml
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUGuest(TUGuest uGuest);

        ///<summary>
        ///删除入住客人
        ///</summary>
        [OperationContract]
        bool DeleteUGuest(TUGuest uGuest);

        ///<summary>
        ///更新入住客人
        ///</summary>
        [OperationContract]
        bool UpdateUGuest(TUGuest uGuest, string orderNo, bool isEdit);

        ///<summary>
        ///保存入住客人
        ///</summary>
        [OperationContract]
        bool SaveUGuest(TUGuest uGuest);

        /// <summary>
        /// 查询TUGuest列表
        /// </summary>
        [OperationContract]
        Page<TUGuest> SearchUGuestPage(MELREVIO.Server.Models.User.TUGuest uGuest, PageUtil pageUtil);

        ///<summary>
        ///保存入住客人列表
        ///</summary>
        [OperationContract]
        bool SaveGuestByBatch(List<TuGuestByRoom> guestroom);
    }
}
