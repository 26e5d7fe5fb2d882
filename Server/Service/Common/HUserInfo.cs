using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service
{
    /// <summary>The user of the calling session: its id (as the create/update person columns hold it) and hotel.</summary>
    public static class HUserInfo
    {
        public static string Id
        {
            get
            {
                THUser user = Common.User.GetUser();
                return user == null || user.Id == null ? null : user.Id.ToString();
            }
        }

        public static string HotelCode
        {
            get
            {
                THUser user = Common.User.GetUser();
                return user == null ? null : user.HotelCode;
            }
        }
    }
}
