namespace MELREVIO.Server.Service.Common
{
    /// <summary>The lock that serialises the background uploads which follow a reservation.</summary>
    public static class StaticLock
    {
        public static readonly object Locker = new object();
    }
}
