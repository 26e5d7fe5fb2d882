/*
 * Holds one request-log entry as plain nullable fields. Each field is read and written through a
 * property with no checks and no computed values, so a property left unset is simply null.
 */
using System;

namespace MELREVIO.Server.Models.Hotel
{
    /// <summary>One logged service request of a session (table t_h_log).</summary>
    [Serializable]
    public class THLog
    {
        /// <summary>
        /// Formatters that honour [Serializable] record these private fields by name, so renaming
        /// one changes the stored form and breaks reading data saved before the rename.
        /// </summary>
        private long? _id;
        private string _session_id;
        private string _user_id;
        private string _user_name;
        private string _request_ip;
        private string _request_url;
        /// <summary>
        /// CreateTime keeps whatever DateTimeKind it is given; no conversion to UTC or local time
        /// happens here.
        /// </summary>
        private DateTime? _create_time;

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string SessionId
        {
            get { return _session_id; }
            set { _session_id = value; }
        }

        public string UserId
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        public string UserName
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        public string RequestIp
        {
            get { return _request_ip; }
            set { _request_ip = value; }
        }

        public string RequestUrl
        {
            get { return _request_url; }
            set { _request_url = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }
    }
}
