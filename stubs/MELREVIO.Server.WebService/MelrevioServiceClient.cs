// Stand-in for the web-service reference client MELREVIO.Server.WebService.MelrevioServiceClient,
// which called the vendor's cloud platform. Each operation is answered by LocalCloud in this
// process instead.
namespace MELREVIO.Server.WebService
{
    public class MelrevioServiceClient
    {
        /// <summary>"0" while the platform answers.</summary>
        public string heartBeatMon()
        {
            return "0";
        }

        /// <summary>Stores an uploaded business document.</summary>
        public string upload(string xml)
        {
            return LocalCloud.StoreUpload("business", xml);
        }

        /// <summary>Starts a fresh exchange of the hotel's base data.</summary>
        public string initSwapData_new(string hotelCode)
        {
            return LocalCloud.StartSwap("swap-base", hotelCode);
        }

        /// <summary>Starts a fresh exchange of the hotel's business data.</summary>
        public string initBusinessSwapData(string hotelCode)
        {
            return LocalCloud.StartSwap("swap-business", hotelCode);
        }

        /// <summary>The head-office code for the hotel's phone; "1" when the hotel is not uploaded yet.</summary>
        public string getNewVerionhotelCode(string tel)
        {
            return LocalCloud.HotelCodeForPhone(tel);
        }

        /// <summary>The hotel's SMS account (id, balance, total, open flag).</summary>
        public string getHotelSmsId(string xml)
        {
            return LocalCloud.SmsAccount(xml);
        }

        /// <summary>Sends one SMS from the hotel's account.</summary>
        public string sendMsg(string xml)
        {
            return LocalCloud.SendSms(xml);
        }

        /// <summary>Gives the guest's phone the key of the room for the stay; "0" on success.</summary>
        public string reservationsRoom(string mobile, string roomNo, string hotelCode, string checkInTime, string checkOutTime)
        {
            return LocalCloud.IssueKey(mobile, roomNo, hotelCode, checkInTime, checkOutTime);
        }

        /// <summary>Withdraws the phone's room key at check-out; "0" on success.</summary>
        public string checkoutRoom(string mobile, string roomNo, string hotelCode)
        {
            return LocalCloud.WithdrawKey(mobile, roomNo, hotelCode);
        }

        /// <summary>Moves the phone's key to the new room; "0" on success.</summary>
        public string exchangeRoom(string mobile, string originRoomNo, string targetRoomNo, string hotelCode, string mode, string checkInTime, string checkOutTime)
        {
            return LocalCloud.MoveKey(mobile, originRoomNo, targetRoomNo, hotelCode, checkInTime, checkOutTime);
        }

        /// <summary>Confirms a platform order to the platform.</summary>
        public string orderalreadyPass(string orderNo, string state)
        {
            return LocalCloud.ConfirmOrder(orderNo, state);
        }

        public void Close()
        {
        }

        public void Abort()
        {
        }
    }
}
