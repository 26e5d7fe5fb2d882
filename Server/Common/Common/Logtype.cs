namespace MELREVIO.Server.Common
{
    /// <summary>Business type text of check-in and reservation logs: "&lt;business&gt;-&lt;log kind&gt;".</summary>
    public static class Logtype
    {
        private const char Separator = '-';

        /// <summary>Joins the business (e.g. 预订) and the log kind (e.g. 新订单).</summary>
        public static string GetBusinesstype(string business, string logType)
        {
            return business + Separator + logType;
        }

        /// <summary>The log kind part of a stored business type, as shown in log details.</summary>
        public static string GetBusinesstypeByChinesse(string businessType)
        {
            if (string.IsNullOrEmpty(businessType))
            {
                return string.Empty;
            }
            int index = businessType.IndexOf(Separator);
            return index < 0 ? businessType : businessType.Substring(index + 1);
        }
    }
}
