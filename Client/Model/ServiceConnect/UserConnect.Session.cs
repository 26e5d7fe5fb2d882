using Model.Common;

namespace Model.ServiceConnect
{
    public static partial class UserConnect
    {
        /// <summary>The client's session before the last sign-in, taken up again when that sign-in's session is dropped.</summary>
        private static string priorSessionId;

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
                priorSessionId = Session.GetSession.SessionId();
                Session.GetSession.SetSessionId(sessionId);
            }
            return user;
        }

        /// <summary>
        /// Signs out: the server drops the session. When it is the one the client uses, the client goes back to the
        /// session it had before (none after the first sign-in; the operator's after an authority prompt's sign-in).
        /// </summary>
        public static void MoveSessionId(string sessionId)
        {
            ServiceInvoker.Invoke<Model.UserService.IUUserService>("UserService", c => c.MoveSessionId(sessionId));
            if (Session.GetSession.SessionId() == sessionId)
            {
                Session.GetSession.SetSessionId(priorSessionId);
                priorSessionId = null;
            }
        }
    }
}
