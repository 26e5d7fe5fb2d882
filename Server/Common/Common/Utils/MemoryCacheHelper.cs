using System;
using System.Collections.Concurrent;

namespace MELREVIO.Server.Common.Utils
{
    /// <summary>Keys of values the server keeps in <see cref="MemoryCacheHelper"/>.</summary>
    public enum CacheEnum
    {
        ServerBPID,
        OpenABList,
        AKeyList,
        Islinkhotelyesorno
    }

    /// <summary>An in-process cache whose entries expire after a number of minutes.</summary>
    public static class MemoryCacheHelper
    {
        private static readonly ConcurrentDictionary<string, Tuple<object, DateTime>> entries = new ConcurrentDictionary<string, Tuple<object, DateTime>>();

        /// <summary>Keeps <paramref name="value"/> under <paramref name="key"/> for <paramref name="minutes"/> minutes.</summary>
        public static void Add(string key, object value, int minutes)
        {
            entries[key] = Tuple.Create(value, DateTime.Now.AddMinutes(minutes));
        }

        /// <summary>Whether an unexpired value is kept under <paramref name="key"/>.</summary>
        public static bool IsContains(string key)
        {
            Tuple<object, DateTime> entry;
            if (!entries.TryGetValue(key, out entry))
            {
                return false;
            }
            if (entry.Item2 < DateTime.Now)
            {
                entries.TryRemove(key, out entry);
                return false;
            }
            return true;
        }

        /// <summary>The value kept under <paramref name="key"/>, or the default when none is kept.</summary>
        public static T Get<T>(string key)
        {
            return IsContains(key) ? (T)entries[key].Item1 : default(T);
        }
    }
}
