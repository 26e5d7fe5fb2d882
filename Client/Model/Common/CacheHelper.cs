using System;
using System.Runtime.Caching;

namespace Model.Common
{
    /// <summary>Keys of the values the client keeps in its cache.</summary>
    public enum casheEnum
    {
        _184,
        HotelLogo,
        HotelQR,
        RoomStateItemSize,
        TUMaleModels,
        authorized_cache,
        gethotelstanderd,
        linkTeam,
        searchUser
    }

    /// <summary>The client's in-memory cache: values kept under a key for a number of minutes.</summary>
    public static class CacheHelper
    {
        private static readonly MemoryCache Cache = MemoryCache.Default;

        public static bool IsContains(casheEnum key)
        {
            return Cache.Contains(key.ToString());
        }

        public static void Add(casheEnum key, object value, int minutes)
        {
            if (value == null)
            {
                Cache.Remove(key.ToString());
                return;
            }
            Cache.Set(key.ToString(), value, DateTimeOffset.Now.AddMinutes(minutes));
        }

        public static T Get<T>(casheEnum key)
        {
            object value = Cache.Get(key.ToString());
            return value is T ? (T)value : default(T);
        }

        public static void Remove(casheEnum key)
        {
            Cache.Remove(key.ToString());
        }
    }
}
