/*
 * Declares the single bool-returning save operation of IUpdateLogService.
 */
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IUpdateLogService
    {
        [OperationContract]
        bool SaveHUpdateLog(THUpdateLog hUpdateLog);
    }
}
