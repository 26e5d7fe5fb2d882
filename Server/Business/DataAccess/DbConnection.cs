using System;
using System.Collections;
using System.IO;
using System.Xml;
using MELREVIO.Server.Common;
using MySqlConnector;

namespace MELREVIO.Server.DataAccess
{
    /// <summary>
    /// The MariaDB connection, read from the DB config file next to the executable
    /// (<see cref="Constants.DbConfigName"/>: datasource, port, database, userId, password).
    /// </summary>
    public static class DbConnection
    {
        private static readonly Lazy<string> connectionString = new Lazy<string>(Build);

        public static string ConnectionString
        {
            get { return connectionString.Value; }
        }

        /// <summary>
        /// An open connection. Inside a TransactionScope it enlists, and connections opened
        /// after it in the same transaction share its session.
        /// </summary>
        public static MySqlConnection Open()
        {
            MySqlConnection conn = new MySqlConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        private static string Build()
        {
            XmlDocument doc = ConfigUtil.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Constants.DbConfigName));
            Hashtable pars = ConfigUtil.GetKeyValueByXmlDoc(doc);
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder
            {
                Server = (string)pars["datasource"],
                Port = Convert.ToUInt32(pars["port"] ?? "3306"),
                Database = (string)pars["database"],
                UserID = (string)pars["userId"],
                Password = (string)pars["password"],
                CharacterSet = "utf8mb4",
                TreatTinyAsBoolean = false,
                AllowZeroDateTime = false,
                ConvertZeroDateTime = true,
            };
            return builder.ConnectionString;
        }
    }
}
