namespace MELREVIO.Server.Service.Common
{
    /// <summary>The server constants as <c>Common.Constants</c> inside the service namespaces.</summary>
    public class Constants : MELREVIO.Server.Common.Constants
    {
        /// <summary>Room state: occupied, clean.</summary>
        public const string OC = MELREVIO.Server.Core.Common.Constants.OC;
        /// <summary>Room state: occupied, dirty.</summary>
        public const string OD = MELREVIO.Server.Core.Common.Constants.OD;
    }
}
