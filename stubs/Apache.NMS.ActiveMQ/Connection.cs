// Stand-in for Apache.NMS.ActiveMQ's Connection (Apache.NMS.ActiveMQ.dll) on the in-process broker.
using System.Collections.Generic;

namespace Apache.NMS.ActiveMQ
{
    internal class Connection : IConnection
    {
        private readonly List<Session> sessions = new List<Session>();
        private readonly object sync = new object();

        public bool IsStarted { get; private set; }

        public void Start()
        {
            // Start after Close runs again in this stub, unlike Apache.NMS.ActiveMQ, which throws
            // ConnectionClosedException on a closed connection.
            IsStarted = true;
            foreach (var session in Sessions())
            {
                session.Wake();
            }
        }

        /// <summary>Closes every session; messages delivered but not acknowledged go back on their queue.</summary>
        public void Close()
        {
            IsStarted = false;
            foreach (var session in Sessions())
            {
                session.Close();
            }
        }

        public void Dispose()
        {
            Close();
        }

        public ISession CreateSession(AcknowledgementMode acknowledgementMode)
        {
            var session = new Session(this, acknowledgementMode);
            lock (sync)
            {
                sessions.Add(session);
            }
            return session;
        }

        private List<Session> Sessions()
        {
            lock (sync)
            {
                return new List<Session>(sessions);
            }
        }
    }
}
