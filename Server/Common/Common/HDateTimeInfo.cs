using System;

namespace MELREVIO.Server.Common
{
    /// <summary>Dates of the hotel's business day.</summary>
    public static class HDateTimeInfo
    {
        /// <summary>The current business date (server clock).</summary>
        public static DateTime BizDate()
        {
            return DateTime.Now;
        }
    }
}
