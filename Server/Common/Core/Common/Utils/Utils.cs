using System;

namespace MELREVIO.Server.Core.Common.Utils
{
    public static class Utils
    {
        /// <summary>True when a save returned a new id (greater than 0).</summary>
        public static bool longtobool(this long id)
        {
            return id > 0;
        }

        public static string GetGuid()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public static long GetTimeSpan()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
    }
}
