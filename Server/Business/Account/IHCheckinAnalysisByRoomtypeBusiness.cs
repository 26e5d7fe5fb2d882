/*
 * The contract that HCheckinAnalysisByRoomtypeBusiness implements. It declares only search and
 * save, so callers holding this interface cannot update or delete.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHCheckinAnalysisByRoomtypeBusiness
    {
        List<THCheckinAnalysisByRoomtype> SearchHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype obj);

        bool SaveHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype obj);
    }
}
