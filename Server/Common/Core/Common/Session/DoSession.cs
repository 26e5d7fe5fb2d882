namespace MELREVIO.Server.Core.Common.Session
{
    /// <summary>Changes to the session store.</summary>
    public static class DoSession
    {
        /// <summary>Opens (or replaces) a session; its clock starts now.</summary>
        public static void Add(string sessionId, object session)
        {
            Session.GetSession.Add(sessionId, session);
        }

        /// <summary>Ends a session; an unknown id is ignored.</summary>
        public static void Remove(string sessionId)
        {
            if (sessionId != null)
            {
                Session.GetSession.Remove(sessionId);
            }
        }

        /// <summary>Records a call: the session's clock restarts.</summary>
        public static void Update(string sessionId)
        {
            if (sessionId != null)
            {
                Session.GetSession.Touch(sessionId);
            }
        }
    }
}
