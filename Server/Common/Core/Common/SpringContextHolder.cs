using System;
using System.Collections.Concurrent;

namespace MELREVIO.Server.Core.Common
{
    /// <summary>The registry of named objects (services, business objects), filled once at start.</summary>
    public static class SpringContextHolder
    {
        internal static readonly ConcurrentDictionary<string, object> Objects = new ConcurrentDictionary<string, object>();

        /// <summary>Registers <paramref name="obj"/> under <paramref name="name"/>, replacing an earlier one.</summary>
        public static void Register(string name, object obj)
        {
            Objects[name] = obj;
        }
    }

    /// <summary>Typed access to the registry.</summary>
    public static class SpringContextHolder<T>
    {
        /// <summary>The object registered under <paramref name="name"/>.</summary>
        public static T GetObject(string name)
        {
            object obj;
            if (!SpringContextHolder.Objects.TryGetValue(name, out obj))
            {
                throw new InvalidOperationException("No object registered as " + name);
            }
            return (T)obj;
        }
    }
}
