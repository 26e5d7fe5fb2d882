/*
 * WCF contract for hourly-room clock records: a paged search filtered by a TUClock, plus update
 * and save that each return bool.
 */
using System.ServiceModel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// No delete operation is exposed, so through this contract clock records can only be added or
    /// changed.
    /// </summary>
    [ServiceContract]
    public interface IUClockService
    {
        /// <summary>
        /// 查询钟点房时钟记录
        /// </summary>
        [OperationContract]
        Page<TUClock> SelectClockRecord(TUClock uTClock, PageUtil pageUtil);

        /// <summary>
        /// 更新钟点房时钟记录
        /// </summary>
        [OperationContract]
        bool UpdateUClockRecord(TUClock uClock);

        /// <summary>
        /// 保存钟点房时钟记录
        /// </summary>
        [OperationContract]
        bool SaveUClockRecord(TUClock uClock);
    }
}
