/*
 * Exposes a single WCF operation that reports, as true or false, whether a given session id
 * exists.
 */
using System.ServiceModel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Float;

namespace MELREVIO.Server.Service.User
{
    [ServiceContract]
    public interface ISetLinkService
    {
        /// <summary>
        /// 验证sessionId是否存在
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <returns>验证结果</returns>
        [OperationContract]
        bool ExistSessionId(string sessionId);
    }
}
