namespace MELREVIO.Server.Service.Common
{
    /// <summary>The server constants as <c>Common.Constants</c> inside the service namespaces.</summary>
    public class Constants : MELREVIO.Server.Common.Constants
    {
    }
}
