// Stand-in for the Xiezhu (Ctrip) order channel client MELREVIO.Server.Common.XiezhuSystems. The channel is not
// opened on this machine: GetOpen answers false, so the callers skip their order-change notices, and a notice sent
// anyway is not delivered.
using System.Collections.Generic;
using MELREVIO.Server.NewModel.XieZhu.Request;

namespace MELREVIO.Server.Common
{
    public class XiezhuSystems
    {
        /// <summary>Whether the hotel's orders are synchronised with the channel.</summary>
        public bool GetOpen(string hotelCode)
        {
            return false;
        }

        /// <summary>Tells the channel that orders changed; true when it took them.</summary>
        public bool OrdernotifyChange(List<OrdernotifyChangeReq> orders)
        {
            return false;
        }
    }
}
