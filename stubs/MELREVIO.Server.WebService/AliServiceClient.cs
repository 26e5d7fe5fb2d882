// Stand-in for the web-service reference client MELREVIO.Server.Models.AliXmlService.AliServiceClient,
// which asked the vendor's cloud whether a hotel is registered for face-scan offline stays. No
// registration can be checked on this machine: the answer is always "0" (not registered).
namespace MELREVIO.Server.Models.AliXmlService
{
    public class AliServiceClient
    {
        public string AliOffLine(string hotelCode)
        {
            return "0";
        }

        public void Close()
        {
        }
    }
}
