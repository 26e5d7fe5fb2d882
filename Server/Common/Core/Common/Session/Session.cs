/*
 * Keeps one process-wide table of client sessions, guarded by a single lock. Each id maps to a
 * stored object and to the time of its last call. Add stores an object and stamps its time, Touch
 * refreshes the stamp of an id that is already known, and Remove drops both entries. The readers
 * return copies, so callers never walk the live maps.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Core.Common.Session
{
    /// <summary>
    /// The server's client sessions: session id → session object (a <see cref="SessionModel"/>)
    /// and the time of each session's last call.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Built once when the type is first used. The constructor is private, so this instance is
        /// the only one.
        /// </summary>
        private static readonly Session session = new Session();

        private readonly object sync = new object();
        private readonly Dictionary<string, object> sessions = new Dictionary<string, object>();
        /// <summary>
        /// Always holds exactly the keys of sessions. Add and Remove change both maps together, and
        /// Touch writes only ids already in sessions.
        /// </summary>
        private readonly Dictionary<string, DateTime> lastCalls = new Dictionary<string, DateTime>();

        private Session()
        {
        }

        /// <summary>The one session store.</summary>
        public static Session GetSession
        {
            get { return session; }
        }

        /// <summary>The session object of <paramref name="sessionId"/>, or null.</summary>
        public object Get(string sessionId)
        {
            lock (sync)
            {
                object value;
                // TryGetValue throws on a null key, so this check makes a null id return null, the
                // same as a missing id.
                return sessionId != null && sessions.TryGetValue(sessionId, out value) ? value : null;
            }
        }

        /// <summary>A copy of all sessions.</summary>
        public Dictionary<string, object> SessionDic()
        {
            lock (sync)
            {
                return new Dictionary<string, object>(sessions);
            }
        }

        /// <summary>The last call time of every session that has not yet timed out.</summary>
        public Dictionary<string, DateTime> SessionTime()
        {
            // Read once, before the lock, so every entry is measured against the same instant.
            DateTime now = DateTime.Now;
            lock (sync)
            {
                Dictionary<string, DateTime> live = new Dictionary<string, DateTime>();
                foreach (KeyValuePair<string, DateTime> pair in lastCalls)
                {
                    // An entry is still listed at the exact end of its timeout. A last call at
                    // 10:00 with 30 minutes is listed at 10:30 and dropped after that. Expired
                    // entries stay in both maps; only this result leaves them out.
                    if (pair.Value.AddMinutes(InvalidMinutes(pair.Key)) >= now)
                    {
                        live.Add(pair.Key, pair.Value);
                    }
                }
                return live;
            }
        }

        /// <summary>
        /// Reads sessions without taking the lock, so the caller must already hold sync. A missing
        /// object, an object that is not a SessionModel, or a timeout that Convert.ToInt64 turns
        /// into 0 or less all fall back to Constants.SessionInvalidTime.
        /// </summary>
        private long InvalidMinutes(string sessionId)
        {
            object value;
            SessionModel model = sessions.TryGetValue(sessionId, out value) ? value as SessionModel : null;
            long minutes = model != null && model.ThUser != null ? Convert.ToInt64(model.ThUser.SessionInvalidTime) : 0;
            return minutes > 0 ? minutes : Convert.ToInt64(Constants.SessionInvalidTime);
        }

        internal void Add(string sessionId, object value)
        {
            lock (sync)
            {
                sessions[sessionId] = value;
                lastCalls[sessionId] = DateTime.Now;
            }
        }

        internal void Remove(string sessionId)
        {
            lock (sync)
            {
                sessions.Remove(sessionId);
                lastCalls.Remove(sessionId);
            }
        }

        /// <summary>
        /// Ids not in sessions are ignored, so a late call for a removed session cannot bring back
        /// a time entry with no object behind it.
        /// </summary>
        internal void Touch(string sessionId)
        {
            lock (sync)
            {
                if (sessions.ContainsKey(sessionId))
                {
                    lastCalls[sessionId] = DateTime.Now;
                }
            }
        }
    }
}
