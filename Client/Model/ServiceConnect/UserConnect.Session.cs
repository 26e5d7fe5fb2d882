using Model.Common;

namespace Model.ServiceConnect
{
    public static partial class UserConnect
    {
        /// <summary>
        /// Signs in: the server checks the login and opens the session under the id the client chose;
        /// later calls send that id in the sessionId header.
        /// </summary>
        public static Model.HotelService.THUser VerifySuccess(string sessionId, string loginName, string password)
        {
            var user = ServiceInvoker.Call<Model.UserService.IUUserService, Model.HotelService.THUser>(
                "UserService", c => c.VerifySuccess(sessionId, loginName, password));
            if (user != null)
            {
                Session.GetSession.SetSessionId(sessionId);
            }
            return user;
        }

        /// <summary>Signs out: the server drops the session.</summary>
        public static void MoveSessionId(string sessionId)
        {
            ServiceInvoker.Invoke<Model.UserService.IUUserService>("UserService", c => c.MoveSessionId(sessionId));
            Session.GetSession.SetSessionId(null);
        }
    }
}
