/*
 * Converts server results and client values recursively toward a requested type. To picks a path
 * by the kind of target: nulls, scalars, enums, dictionaries, collections, Hashtable rows, then
 * plain objects. FromRow and Copy match members by name and pass every member value back through
 * To via SetMember. Member lookup uses Members, a per-type cache held under a lock, which lists
 * each public property and field by its exact name plus a lowercased, underscore-free alias that
 * starts with a tilde.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Model.ServiceConnect
{
    /// <summary>
    /// Turns what a server operation returns into the form the client code works with (and back for arguments):
    /// lists into the collection kind asked for, Hashtable rows into client models, one service reference's copy
    /// of a data type into another's, paged results into DataPage.
    /// </summary>
    public static class Conv
    {
        /// <summary>
        /// A null result becomes default(T); for a non-nullable value type To already returns the
        /// default, so To&lt;int&gt;(DBNull.Value) gives 0.
        /// </summary>
        public static T To<T>(object value)
        {
            var result = To(value, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object To(object value, Type target)
        {
            if (value == null || value is DBNull)
            {
                // Null and DBNull give 0 for a plain value type such as int, created by Activator,
                // and null for int?, string and classes.
                return target.IsValueType && Nullable.GetUnderlyingType(target) == null ? Activator.CreateInstance(target) : null;
            }
            // The value is returned untouched when any object is accepted or it already fits the
            // target, unless it is a client subtype of a data-contract target; that case falls
            // through to be copied into a new instance of the contract type.
            if (target == typeof(object) || target.IsInstanceOfType(value) && !IsCollectionCopyNeeded(value, target) && !IsClientSubtype(value, target))
            {
                return value;
            }
            var underlying = Nullable.GetUnderlyingType(target) ?? target;
            if (underlying == typeof(string))
            {
                // Dates become text in one fixed pattern, and everything else uses the invariant
                // culture so the decimal separator does not depend on the machine.
                return value is DateTime dt ? dt.ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (underlying.IsEnum)
            {
                // Enum names are matched ignoring case; numbers go through Int64, so any integral
                // source such as 2 selects the member with that underlying value.
                return value is string s ? Enum.Parse(underlying, s, true) : Enum.ToObject(underlying, Convert.ToInt64(value));
            }
            if (underlying.IsPrimitive || underlying == typeof(decimal) || underlying == typeof(DateTime))
            {
                if (value is string str)
                {
                    if (string.IsNullOrWhiteSpace(str))
                    {
                        // A blank string means no value: 0 or false for a plain type, null for its
                        // Nullable form.
                        return underlying == target ? Activator.CreateInstance(target) : null;
                    }
                    if (underlying == typeof(DateTime))
                    {
                        return DateTime.Parse(str, CultureInfo.InvariantCulture);
                    }
                    // Convert.ChangeType parses only "True" and "False" for bool, so the digit
                    // forms are handled here: "1" gives true and "0" gives false.
                    if (underlying == typeof(bool) && (str == "0" || str == "1"))
                    {
                        return str == "1";
                    }
                }
                return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
            }
            // Each key and value is converted on its own, so Hashtable {1: "5"} becomes
            // Dictionary<string,int> {"1": 5}; a non-generic target gets object arguments and
            // keeps keys and values as they are.
            if (IsDictionaryType(target) && value is IDictionary sourceDictionary)
            {
                var dict = (IDictionary)Activator.CreateInstance(target);
                var args = target.IsGenericType ? target.GetGenericArguments() : new[] { typeof(object), typeof(object) };
                foreach (DictionaryEntry entry in sourceDictionary)
                {
                    dict[To(entry.Key, args[0])] = To(entry.Value, args[1]);
                }
                return dict;
            }
            var element = ElementType(target);
            // Strings and dictionaries are enumerable but are kept off this path: a string would
            // split into chars, and a dictionary is mapped as a row further down.
            if (element != null && value is IEnumerable items && !(value is string) && !(value is IDictionary))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in items)
                {
                    list.Add(To(item, element));
                }
                if (target.IsArray)
                {
                    var array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                if (target.IsInterface || target.IsAssignableFrom(list.GetType()))
                {
                    return list;
                }
                // Any other collection type must have a parameterless constructor and a public Add
                // taking the element type; each converted item is added through that method.
                var collection = Activator.CreateInstance(target);
                var add = target.GetMethod("Add", new[] { element });
                foreach (var item in list)
                {
                    add.Invoke(collection, new[] { item });
                }
                return collection;
            }
            if (value is IDictionary row)
            {
                return FromRow(row, target);
            }
            // A class with a parameterless constructor is filled from the value's same-named
            // members; anything else is returned as it came.
            if (target.IsClass && !target.IsAbstract && target.GetConstructor(Type.EmptyTypes) != null)
            {
                return Copy(value, Activator.CreateInstance(target));
            }
            return value;
        }

        private static bool IsCollectionCopyNeeded(object value, Type target)
        {
            return false;
        }

        /// <summary>A client model derived from a data contract (HUser from THUser) goes on the wire as a copy of the contract type.</summary>
        private static bool IsClientSubtype(object value, Type target)
        {
            // Only the attribute is compared, declared on the type itself and not inherited, so a
            // class derived from a contract type counts as a client type.
            return value.GetType() != target && target.IsDefined(typeof(System.Runtime.Serialization.DataContractAttribute), false)
                && !value.GetType().IsDefined(typeof(System.Runtime.Serialization.DataContractAttribute), false);
        }

        private static bool IsDictionaryType(Type t)
        {
            return typeof(IDictionary).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract;
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            // Only single-argument generics count, such as List<T> or IEnumerable<T>; other types
            // return null and skip the collection path in To.
            if (t.IsGenericType && typeof(IEnumerable).IsAssignableFrom(t) && t.GetGenericArguments().Length == 1)
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        /// <summary>Fills a new object of the target type from a Hashtable row (keys with or without the leading underscore; a key spelt otherwise only when it holds a value).</summary>
        public static object FromRow(IDictionary row, Type target)
        {
            var obj = Activator.CreateInstance(target);
            var members = Members(target);
            foreach (DictionaryEntry entry in row)
            {
                var key = Convert.ToString(entry.Key);
                if (key == null)
                {
                    continue;
                }
                // Lookup order is exact key, then the key with a leading underscore, then the
                // alias: key room_no reaches property RoomNo through ~roomno. The alias is tried
                // only for non-null values, so a loosely matched empty column does not set a
                // member.
                if (members.TryGetValue(key, out var m) || members.TryGetValue("_" + key, out m) || (entry.Value != null && members.TryGetValue(Normalize(key), out m)))
                {
                    SetMember(obj, m, entry.Value);
                }
            }
            (obj as IRowModel)?.FillFromRow(row);
            return obj;
        }

        /// <summary>Copies the members of one object onto another by name, converting values as needed.</summary>
        public static object Copy(object source, object target)
        {
            if (source == null || target == null)
            {
                return target;
            }
            if (source is IDictionary row)
            {
                var members = Members(target.GetType());
                foreach (DictionaryEntry entry in row)
                {
                    var key = Convert.ToString(entry.Key);
                    // Unlike FromRow, a row source also applies null values through the alias.
                    if (key != null && (members.TryGetValue(key, out var m) || members.TryGetValue("_" + key, out m) || members.TryGetValue(Normalize(key), out m)))
                    {
                        SetMember(target, m, entry.Value);
                    }
                }
                return target;
            }
            var targetMembers = Members(target.GetType());
            // Only entries whose key equals the member name are real members, so the tilde aliases
            // do not visit a member twice.
            foreach (var sm in Members(source.GetType()).Where(kv => kv.Key == kv.Value.Name).Select(kv => kv.Value))
            {
                if (targetMembers.TryGetValue(sm.Name, out var tm) || targetMembers.TryGetValue(Normalize(sm.Name), out tm))
                {
                    object v;
                    try
                    {
                        // Indexers and write-only properties read as null, and null values are
                        // never copied, so the target keeps what it already had.
                        v = sm is PropertyInfo p ? (p.CanRead && p.GetIndexParameters().Length == 0 ? p.GetValue(source, null) : null) : ((FieldInfo)sm).GetValue(source);
                    }
                    catch (TargetInvocationException)
                    {
                        // A getter that throws skips only that member.
                        continue;
                    }
                    if (v != null)
                    {
                        SetMember(target, tm, v);
                    }
                }
            }
            return target;
        }

        private static string Normalize(string name)
        {
            // A tilde cannot appear in an identifier, so aliases never clash with real names;
            // room_No and RoomNo both map to ~roomno.
            return "~" + name.Replace("_", string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// Shared by all callers, so each type is reflected once; callers receive the cached
        /// dictionaries themselves.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<string, MemberInfo>> memberCache = new Dictionary<Type, Dictionary<string, MemberInfo>>();

        private static Dictionary<string, MemberInfo> Members(Type t)
        {
            lock (memberCache)
            {
                if (memberCache.TryGetValue(t, out var found))
                {
                    return found;
                }
                var dict = new Dictionary<string, MemberInfo>();
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                {
                    if (!dict.ContainsKey(p.Name)) dict[p.Name] = p;
                }
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!dict.ContainsKey(f.Name)) dict[f.Name] = f;
                }
                // Aliases are built from a snapshot because the dictionary grows inside the loop;
                // when two members share an alias, such as property BillNo and field _billno, the
                // property, added first, keeps it.
                foreach (var m in dict.Values.ToList())
                {
                    var n = Normalize(m.Name);
                    if (!dict.ContainsKey(n)) dict[n] = m;
                }
                memberCache[t] = dict;
                return dict;
            }
        }

        private static void SetMember(object obj, MemberInfo m, object value)
        {
            // A value that fails to parse or cast leaves the member unchanged; read-only
            // properties and readonly fields are skipped, and other errors, such as
            // OverflowException for 300 into a byte, reach the caller.
            try
            {
                if (m is PropertyInfo p)
                {
                    if (p.CanWrite)
                    {
                        p.SetValue(obj, To(value, p.PropertyType), null);
                    }
                }
                else if (m is FieldInfo f && !f.IsInitOnly)
                {
                    f.SetValue(obj, To(value, f.FieldType));
                }
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
        }
    }

    /// <summary>A client model that wraps a record: filled from a flat row, it builds the record from the same row.</summary>
    public interface IRowModel
    {
        /// <summary>
        /// FromRow calls this once, after filling the public members from the same row.
        /// </summary>
        void FillFromRow(IDictionary row);
    }
}
