/*
 * Adds two extension methods in namespace System: one turns any sequence into an
 * ObservableCollection, and one makes a reflection-based deep copy. Copy walks the object graph
 * with a reference-identity map, so each original object gets exactly one copy. Cycles and shared
 * references are therefore preserved instead of looping forever.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System
{
    /// <summary>A sequence as an ObservableCollection, for the lists the screens bind to.</summary>
    public static class ObservableCollectionExtensions
    {
        public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            // The collection is new, but its items are shared, not copied.
            return new System.Collections.ObjectModel.ObservableCollection<T>(items);
        }
    }

    /// <summary>
    /// Deep copy of an object graph (lists of accounts, models, streams): every reachable object and
    /// array is copied once; strings, primitives and event handlers are not.
    /// </summary>
    public static class ObjectCopyExtensions
    {
        public static T Copy<T>(this T original)
        {
            // A fresh visited map per call keeps the results of separate Copy calls independent of
            // each other.
            return (T)CopyObject(original, new Dictionary<object, object>(ReferenceComparer.Instance));
        }

        private static object CopyObject(object original, IDictionary<object, object> visited)
        {
            if (original == null)
                return null;
            var type = original.GetType();
            // Primitives, enums, strings, decimals and delegates are returned as they are.
            // Delegate fields inside copied objects, however, are cleared below.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || typeof(Delegate).IsAssignableFrom(type))
                return original;
            // A sequential struct whose fields are all primitive or enum is returned unchanged,
            // because storing it copies the value anyway.
            if (type.IsValueType && type.IsLayoutSequential && !HasReferences(type))
                return original;
            object copy;
            // An object reached a second time returns its first copy. For example, two entries
            // pointing at one account still point at one account in the copy.
            if (visited.TryGetValue(original, out copy))
                return copy;
            var array = original as Array;
            if (array != null)
            {
                // Clone gives a shallow array of the same shape and bounds. It is registered
                // before its elements are copied, so an element that refers back to the array
                // resolves to the copy.
                var arrayCopy = (Array)array.Clone();
                visited.Add(original, arrayCopy);
                var elementType = type.GetElementType();
                if (!elementType.IsPrimitive && elementType != typeof(string))
                {
                    var index = new int[array.Rank];
                    for (int i = 0; i < array.Length; i++)
                    {
                        // Turns the flat position i into one index per dimension, with the last
                        // dimension varying fastest. In a 2x3 array with zero bounds, i = 4 gives
                        // [1,1].
                        int rest = i;
                        for (int d = array.Rank - 1; d >= 0; d--)
                        {
                            int len = array.GetLength(d);
                            index[d] = array.GetLowerBound(d) + rest % len;
                            rest /= len;
                        }
                        arrayCopy.SetValue(CopyObject(array.GetValue(index), visited), index);
                    }
                }
                return arrayCopy;
            }
            // MemberwiseClone is protected, so it is reached through reflection. The shallow clone
            // is then fixed up field by field.
            copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            if (!type.IsValueType)
                visited.Add(original, copy);
            for (var t = type; t != null; t = t.BaseType)
            {
                // DeclaredOnly, together with the walk through base types, reaches each private
                // field exactly once.
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        // Event handler and other delegate fields are cleared, so the copy starts
                        // with no subscribers.
                        field.SetValue(copy, null);
                        continue;
                    }
                    if (field.FieldType.IsPrimitive || field.FieldType == typeof(string))
                        continue;
                    field.SetValue(copy, CopyObject(field.GetValue(original), visited));
                }
            }
            return copy;
        }

        private static bool HasReferences(Type type)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.FieldType.IsPrimitive && !field.FieldType.IsEnum)
                    return true;
            }
            return false;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}

namespace System.ObjectExtensions
{
    internal static class NamespaceAnchor { }
}
