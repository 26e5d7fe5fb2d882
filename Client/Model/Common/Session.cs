namespace Model.Common
{
    /// <summary>The client's session with the server: the id that every call sends in the sessionId header.</summary>
    public sealed class Session
    {
        private static readonly Session session = new Session();
        private string sessionId;

        private Session()
        {
        }

        public static Session GetSession
        {
            get { return session; }
        }

        public string SessionId()
        {
            return sessionId;
        }

        public void SetSessionId(string id)
        {
            sessionId = id;
        }
    }
}
