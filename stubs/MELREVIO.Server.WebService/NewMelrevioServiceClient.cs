// Stand-in for the web-service reference client
// MELREVIO.Server.Common.NewMelrevioService.NewMelrevioServiceClient (the vendor cloud's newer
// upload service); uploads are stored by LocalCloud in this process.
using MELREVIO.Server.WebService;

namespace MELREVIO.Server.Common.NewMelrevioService
{
    public class NewMelrevioServiceClient
    {
        /// <summary>Stores an uploaded points-for-room document.</summary>
        public string uploadIntegralRoomTarget(string xml)
        {
            return LocalCloud.StoreUpload("integral-room", xml);
        }

        public void Close()
        {
        }
    }
}
