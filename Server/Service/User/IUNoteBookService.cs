/*
 * WCF contract for TUNoteBook notebook entries: a paged search plus save and update that return
 * bool, with no delete.
 */
using System.ServiceModel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// The parameters are named uTClock and uClock but are typed TUNoteBook; only the type matters
    /// to WCF serialization.
    /// </summary>
    [ServiceContract]
    public interface IUNoteBookService
    {
        /// <summary>
        /// 查询记事本
        /// </summary>
        [OperationContract]
        Page<TUNoteBook> SelectNoteBook(TUNoteBook uTClock, PageUtil pageUtil);

        /// <summary>
        /// 更新记事本
        /// </summary>
        [OperationContract]
        bool UpdateNoteBook(TUNoteBook uClock);

        /// <summary>
        /// 保存记事本
        /// </summary>
        [OperationContract]
        bool SaveNoteBook(TUNoteBook uClock);
    }
}
