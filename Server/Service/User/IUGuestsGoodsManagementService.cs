/*
 * WCF contract for daily stock in and out consumption records of type TUGuestsGoodsManagement: one
 * paged search plus save, delete and update, each write returning bool.
 */
using System.ServiceModel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// The search parameter is named tUGuestsGoodsManagement while the writes use
    /// UGuestsGoodsManagement; only the names differ, and every operation uses the same model type.
    /// </summary>
    [ServiceContract]
    public interface IUGuestsGoodsManagementService
    {
        /// <summary>
        /// 保存每日出入库消费
        /// </summary>
        [OperationContract]
        bool SaveUGuestsGoodsManagement(TUGuestsGoodsManagement UGuestsGoodsManagement);

        /// <summary>
        /// 查询每日出入库消费
        /// </summary>
        [OperationContract]
        Page<TUGuestsGoodsManagement> SearchUGuestsGoodsManagement(TUGuestsGoodsManagement tUGuestsGoodsManagement, PageUtil pageUtil);

        /// <summary>
        /// 删除每日出入库消费
        /// </summary>
        [OperationContract]
        bool DeleteUGuestsGoodsManagement(TUGuestsGoodsManagement UGuestsGoodsManagement);

        /// <summary>
        /// 更新每日出入库消费
        /// </summary>
        [OperationContract]
        bool UpdateUGuestsGoodsManagement(TUGuestsGoodsManagement UGuestsGoodsManagement);
    }
}
