using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MELREVIO.Server.Models.Utils;
using MySqlConnector;

namespace MELREVIO.Server.Business
{
    /// <summary>
    /// Query text with its parameters; conditions are added only for values that are set.
    /// </summary>
    internal class SqlText
    {
        private readonly StringBuilder _sql;
        private readonly List<KeyValuePair<string, object>> _args = new List<KeyValuePair<string, object>>();
        private string _order;

        public SqlText(string sql)
        {
            _sql = new StringBuilder(sql);
        }

        /// <summary>Text with its parameters ({0}, {1}, …).</summary>
        public SqlText(string sql, params object[] values)
        {
            _sql = new StringBuilder();
            Add(sql, values);
        }

        public List<KeyValuePair<string, object>> Args { get { return _args; } }

        public string Order { get { return _order; } }

        /// <summary>Adds a parameter and returns its name.</summary>
        public string Arg(object value)
        {
            string name = "@p" + _args.Count;
            _args.Add(new KeyValuePair<string, object>(name, value ?? DBNull.Value));
            return name;
        }

        /// <summary>Appends " and {cond}" where {0} is the parameter, when the value is set.</summary>
        public SqlText And(string cond, object value)
        {
            if (!AreaDb.IsSet(value)) return this;
            _sql.Append(" and ").Append(string.Format(cond, Arg(value)));
            return this;
        }

        /// <summary>Appends text with its parameters ({0}, {1}, …) unconditionally.</summary>
        public SqlText Add(string text, params object[] values)
        {
            _sql.Append(' ').Append(values.Length == 0 ? text : string.Format(text, values.Select(v => (object)Arg(v)).ToArray()));
            return this;
        }

        /// <summary>Appends "and {col} in (…)" for a quoted or plain comma list.</summary>
        public SqlText In(string col, string list)
        {
            if (string.IsNullOrEmpty(list)) return this;
            var items = AreaDb.SplitList(list);
            if (items.Count == 0) return this;
            _sql.Append(" and ").Append(col).Append(" in (").Append(string.Join(",", items.Select(i => Arg(i)))).Append(')');
            return this;
        }

        /// <summary>Adds the set fields of an example model as equality filters on a table alias.</summary>
        public SqlText Example(object example, string alias = null)
        {
            if (example != null) AreaDb.AddExample(this, example, alias);
            return this;
        }

        public SqlText OrderBy(string order)
        {
            _order = order;
            return this;
        }

        public override string ToString()
        {
            return _sql.ToString();
        }
    }

    /// <summary>
    /// Model ↔ table access for the order, room, member, market, SMS and depot business classes:
    /// a model's private fields _snake_case are its columns; unset (null) fields are left out.
    /// </summary>
    internal static class AreaDb
    {
        private static readonly ConcurrentDictionary<string, HashSet<string>> ColumnCache = new ConcurrentDictionary<string, HashSet<string>>();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> FieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static MySqlConnection Open()
        {
            return global::MELREVIO.Server.DataAccess.DbConnection.Open();
        }

        /// <summary>TUOrderRela → t_u_order_rela.</summary>
        public static string TableOf(Type t)
        {
            return global::MELREVIO.Server.DataAccess.DataMapper.TableOf(t);
        }

        public static HashSet<string> Columns(string table)
        {
            HashSet<string> set;
            if (ColumnCache.TryGetValue(table, out set)) return set;
            set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var conn = Open())
            using (var cmd = new MySqlCommand("select column_name from information_schema.columns where table_schema = database() and table_name = @t", conn))
            {
                cmd.Parameters.AddWithValue("@t", table);
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) set.Add(r.GetString(0));
            }
            if (set.Count > 0) ColumnCache[table] = set;
            return set;
        }

        public static FieldInfo[] Fields(Type t)
        {
            return FieldCache.GetOrAdd(t, tp =>
            {
                var list = new List<FieldInfo>();
                var names = new HashSet<string>();
                for (Type c = tp; c != null && c != typeof(object); c = c.BaseType)
                    foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if ((f.Name.StartsWith("_") || f.Name == "id") && names.Add(f.Name.TrimStart('_').ToLowerInvariant())) list.Add(f);
                return list.ToArray();
            });
        }

        public static string ColumnOf(FieldInfo f)
        {
            return f.Name.TrimStart('_').ToLowerInvariant();
        }

        /// <summary>A value filters or is written when it is not null, not an empty string and not a non-nullable default.</summary>
        public static bool IsSet(object v)
        {
            if (v == null || v is DBNull) return false;
            if (v is string) return ((string)v).Length > 0;
            return true;
        }

        private static bool IsWritable(FieldInfo f, object v)
        {
            if (v == null) return false;
            Type ft = f.FieldType;
            if (ft.IsValueType && Nullable.GetUnderlyingType(ft) == null)
                return !v.Equals(Activator.CreateInstance(ft));
            return true;
        }

        public static List<string> SplitList(string list)
        {
            return list.Split(',').Select(s => s.Trim().Trim('\'', '"').Trim()).Where(s => s.Length > 0).ToList();
        }

        /// <summary>The columns a where_begintime / where_endtime pair ranges over, the first the table has.</summary>
        private static readonly string[] TimeColumns = { "create_time", "createtime", "in_time", "out_time", "sale_time", "time" };

        internal static void AddExample(SqlText q, object example, string alias)
        {
            string table = TableOf(example.GetType());
            var cols = Columns(table);
            string pre = alias == null ? "" : alias + ".";
            foreach (var f in Fields(example.GetType()))
            {
                object v = f.GetValue(example);
                if (!IsWritable(f, v) || !IsSet(v)) continue;
                string col = ColumnOf(f);
                if (cols.Contains(col))
                    q.And(pre + "`" + col + "` = {0}", v);
                else if (col.StartsWith("in_") && cols.Contains(col.Substring(3)) && v is string)
                    q.In(pre + "`" + col.Substring(3) + "`", (string)v);
                else if ((col.EndsWith("1") || col.EndsWith("2")) && cols.Contains(col.Substring(0, col.Length - 1).TrimEnd('_')))
                    q.And(pre + "`" + col.Substring(0, col.Length - 1).TrimEnd('_') + "` " + (col.EndsWith("1") ? ">=" : "<=") + " {0}", v);
                else if ((col == "where_begintime" || col == "where_endtime") && v is DateTime)
                {
                    string time = TimeColumns.FirstOrDefault(cols.Contains);
                    if (time == null) continue;
                    if (col == "where_begintime")
                        q.And(pre + "`" + time + "` >= {0}", v);
                    else
                        q.And(pre + "`" + time + "` < {0}", DayEnd((DateTime)v));
                }
            }
        }

        /// <summary>A bound given as a day (midnight) takes that whole day.</summary>
        internal static DateTime? DayEnd(DateTime? d)
        {
            return d != null && d.Value.TimeOfDay == TimeSpan.Zero ? d.Value.AddDays(1) : d;
        }

        /// <summary>A model whose properties are set from a Hashtable keyed by property name.</summary>
        public static T FromHashtable<T>(Hashtable ht) where T : new()
        {
            var o = new T();
            if (ht == null) return o;
            foreach (DictionaryEntry e in ht)
            {
                var p = typeof(T).GetProperty(Convert.ToString(e.Key), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (p == null || !p.CanWrite || e.Value == null) continue;
                try { p.SetValue(o, ConvertTo(e.Value, p.PropertyType), null); }
                catch (FormatException) { }
                catch (InvalidCastException) { }
            }
            return o;
        }

        private static FieldInfo FieldOf(Type t, string column)
        {
            return Fields(t).FirstOrDefault(f => ColumnOf(f) == column);
        }

        /// <summary>The value of a model's field named by its column (null when the model has no such field).</summary>
        public static object Get(object model, string column)
        {
            var f = model == null ? null : FieldOf(model.GetType(), column);
            return f == null ? null : f.GetValue(model);
        }

        /// <summary>The value of a model's field named by its column, converted (default when unset).</summary>
        public static T Get<T>(object model, string column)
        {
            object v = Get(model, column);
            if (v == null) return default(T);
            try { return (T)ConvertTo(v, typeof(T)); }
            catch (FormatException) { return default(T); }
            catch (InvalidCastException) { return default(T); }
        }

        /// <summary>Sets a model's field named by its column, when the model has it.</summary>
        public static void Set(object model, string column, object value)
        {
            var f = model == null ? null : FieldOf(model.GetType(), column);
            if (f == null) return;
            f.SetValue(model, value == null ? (f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null) : ConvertTo(value, f.FieldType));
        }

        /// <summary>The model with its hotel code (hotel_code or hotelcode) set to the given one when it has none.</summary>
        public static T WithHotel<T>(T model, string hotelCode)
        {
            foreach (var c in new[] { "hotel_code", "hotelcode" })
            {
                var f = FieldOf(typeof(T), c);
                if (f != null && f.FieldType == typeof(string) && string.IsNullOrEmpty((string)f.GetValue(model)))
                    f.SetValue(model, hotelCode);
            }
            return model;
        }

        /// <summary>A copy of the model without the named fields, so that they do not filter.</summary>
        public static T Without<T>(T model, params string[] columns) where T : new()
        {
            var copy = Map<T>(model);
            foreach (var c in columns) Set(copy, c, null);
            return copy;
        }

        /// <summary>A model as a row: its set fields keyed by column name.</summary>
        public static Hashtable ToRow(object model)
        {
            var ht = new Hashtable();
            foreach (var f in Fields(model.GetType()))
                ht[ColumnOf(f)] = f.GetValue(model);
            return ht;
        }

        /// <summary>A new T whose fields are copied from the same-named fields of the source.</summary>
        public static T Map<T>(object source) where T : new()
        {
            var o = new T();
            var src = Fields(source.GetType()).ToDictionary(f => f.Name.ToLowerInvariant(), f => f);
            foreach (var f in Fields(typeof(T)))
            {
                FieldInfo s;
                if (!src.TryGetValue(f.Name.ToLowerInvariant(), out s)) continue;
                object v = s.GetValue(source);
                if (v == null) continue;
                try { f.SetValue(o, ConvertTo(v, f.FieldType)); }
                catch (FormatException) { }
                catch (InvalidCastException) { }
            }
            return o;
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, IEnumerable<KeyValuePair<string, object>> args)
        {
            var cmd = new MySqlCommand(sql, conn);
            foreach (var a in args) cmd.Parameters.AddWithValue(a.Key, a.Value);
            return cmd;
        }

        private static string Paged(SqlText q, PageUtil page)
        {
            string sql = q.ToString();
            if (!string.IsNullOrEmpty(q.Order)) sql += " order by " + q.Order;
            if (page != null && page.Pagesize > 0)
            {
                int index = page.PageIndex < 1 ? 1 : page.PageIndex;
                sql += " limit " + ((index - 1) * page.Pagesize) + ", " + page.Pagesize;
            }
            // With a page, the count of all the rows follows the page's rows as a second result (read into the page's total).
            return page == null ? sql : "select SQL_CALC_FOUND_ROWS" + sql.TrimStart().Substring(6) + "; select found_rows()";
        }

        /// <summary>Rows as Hashtables keyed by column name (null columns hold null).</summary>
        public static List<Hashtable> Rows(SqlText q, PageUtil page = null)
        {
            var list = new List<Hashtable>();
            using (var conn = Open())
            using (var cmd = Command(conn, Paged(q, page), q.Args))
            using (var r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    var ht = new Hashtable();
                    for (int i = 0; i < r.FieldCount; i++)
                        ht[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
                    list.Add(ht);
                }
                if (page != null && r.NextResult() && r.Read()) page.TotalCount = Convert.ToInt32(r.GetValue(0));
            }
            return list;
        }

        /// <summary>Rows read into models of type T, columns matched to fields by name.</summary>
        public static List<T> List<T>(SqlText q, PageUtil page = null) where T : new()
        {
            var fields = Fields(typeof(T)).ToDictionary(ColumnOf, f => f);
            var list = new List<T>();
            using (var conn = Open())
            using (var cmd = Command(conn, Paged(q, page), q.Args))
            using (var r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    var o = new T();
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        FieldInfo f;
                        if (r.IsDBNull(i) || !fields.TryGetValue(r.GetName(i).ToLowerInvariant(), out f)) continue;
                        f.SetValue(o, ConvertTo(r.GetValue(i), f.FieldType));
                    }
                    list.Add(o);
                }
                if (page != null && r.NextResult() && r.Read()) page.TotalCount = Convert.ToInt32(r.GetValue(0));
            }
            return list;
        }

        public static object Scalar(SqlText q)
        {
            using (var conn = Open())
            using (var cmd = Command(conn, q.ToString(), q.Args))
            {
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        public static int Execute(SqlText q)
        {
            using (var conn = Open())
            using (var cmd = Command(conn, q.ToString(), q.Args))
                return cmd.ExecuteNonQuery();
        }

        public static object ConvertTo(object v, Type t)
        {
            if (v == null || v is DBNull) return null;
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (u.IsInstanceOfType(v)) return v;
            if (u == typeof(string))
                return v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v);
            if (u == typeof(bool)) return Convert.ToInt64(v) != 0;
            if (u == typeof(Guid)) return new Guid(v.ToString());
            if (u.IsEnum) return Enum.ToObject(u, Convert.ToInt64(v));
            return Convert.ChangeType(v, u);
        }

        private static string SelectOf(Type t)
        {
            return "select * from `" + TableOf(t) + "` where 1=1";
        }

        /// <summary>Rows of T's table matching the example's set fields.</summary>
        public static List<T> Find<T>(T example, PageUtil page = null, string order = null) where T : new()
        {
            var q = new SqlText(SelectOf(typeof(T))).Example(example);
            q.OrderBy(order ?? DefaultOrder(typeof(T)));
            return List<T>(q, page);
        }

        /// <summary>Rows of T's table as Hashtables matching the example's set fields.</summary>
        public static List<Hashtable> FindRows<T>(T example, PageUtil page = null, string order = null)
        {
            var q = new SqlText(SelectOf(typeof(T))).Example(example);
            q.OrderBy(order ?? DefaultOrder(typeof(T)));
            return Rows(q, page);
        }

        public static int Count<T>(T example)
        {
            var q = new SqlText("select count(*) from `" + TableOf(typeof(T)) + "` where 1=1").Example(example);
            return Convert.ToInt32(Scalar(q));
        }

        private static string DefaultOrder(Type t)
        {
            return Columns(TableOf(t)).Contains("id") ? "`id`" : null;
        }

        /// <summary>Inserts the set fields as a new row; the id is the table's own (auto), read back into the model.</summary>
        public static bool Insert<T>(T obj)
        {
            return InsertId(obj) >= 0;
        }

        /// <summary>Inserts the set fields and returns the row's id (-1 when nothing was written).</summary>
        public static long InsertId<T>(T obj)
        {
            string table = TableOf(typeof(T));
            var cols = Columns(table);
            var q = new SqlText("");
            var names = new List<string>();
            var values = new List<string>();
            FieldInfo idField = null;
            foreach (var f in Fields(typeof(T)))
            {
                string col = ColumnOf(f);
                if (!cols.Contains(col)) continue;
                object v = f.GetValue(obj);
                if (col == "id") { idField = f; continue; }
                if (!IsWritable(f, v)) continue;
                names.Add("`" + col + "`");
                values.Add(q.Arg(v));
            }
            string sql = "insert into `" + table + "` (" + string.Join(",", names) + ") values (" + string.Join(",", values) + ")";
            using (var conn = Open())
            using (var cmd = Command(conn, sql, q.Args))
            {
                int n = cmd.ExecuteNonQuery();
                if (n <= 0) return -1;
                if (idField != null && cmd.LastInsertedId > 0)
                {
                    idField.SetValue(obj, ConvertTo(cmd.LastInsertedId, idField.FieldType));
                    return cmd.LastInsertedId;
                }
                var id = Fields(typeof(T)).FirstOrDefault(f => ColumnOf(f) == "id");
                object v = id == null ? null : id.GetValue(obj);
                return v == null ? Math.Max(cmd.LastInsertedId, 0) : Convert.ToInt64(v);
            }
        }

        /// <summary>
        /// Updates the set fields of the row named by the id when it is set, else by those of the key
        /// columns that are set; key columns are not written.
        /// </summary>
        public static bool Update<T>(T obj, params string[] keys)
        {
            return Update(obj, true, keys);
        }

        /// <summary>
        /// Updates the set fields of all rows named by the set key columns, whatever the id;
        /// a key written "!col" names a column that is neither matched nor written, "=col" one written even when null.
        /// </summary>
        public static bool UpdateWhere<T>(T obj, params string[] keys)
        {
            return Update(obj, false, keys);
        }

        private static bool Update<T>(T obj, bool byId, string[] keys)
        {
            string table = TableOf(typeof(T));
            var cols = Columns(table);
            var skip = new HashSet<string>(keys.Where(k => k.StartsWith("!")).Select(k => k.Substring(1)));
            var clear = new HashSet<string>(keys.Where(k => k.StartsWith("=")).Select(k => k.Substring(1)));
            keys = keys.Where(k => !k.StartsWith("!") && !k.StartsWith("=")).ToArray();
            var values = Fields(typeof(T)).Where(f => cols.Contains(ColumnOf(f)) && !skip.Contains(ColumnOf(f)))
                .ToDictionary(ColumnOf, f => IsWritable(f, f.GetValue(obj)) ? f.GetValue(obj) : null);
            object id;
            List<string> where = byId && values.TryGetValue("id", out id) && id != null
                ? new List<string> { "id" }
                : keys.Where(k => values.ContainsKey(k) && IsSet(values[k])).ToList();
            if (where.Count == 0) return false;
            var q = new SqlText("");
            var sets = values.Where(kv => (kv.Value != null || clear.Contains(kv.Key)) && !where.Contains(kv.Key) && kv.Key != "id")
                .Select(kv => "`" + kv.Key + "` = " + q.Arg(kv.Value)).ToList();
            if (sets.Count == 0) return true;
            string sql = "update `" + table + "` set " + string.Join(", ", sets) + " where "
                + string.Join(" and ", where.Select(k => "`" + k + "` = " + q.Arg(values[k])));
            return Execute(new SqlText(sql).With(q)) > 0;
        }

        /// <summary>
        /// Deletes the row named by the example's id when it is set, else the rows matching the
        /// example's set fields; an empty example deletes nothing.
        /// </summary>
        public static bool Delete<T>(T example)
        {
            var q = new SqlText("delete from `" + TableOf(typeof(T)) + "` where 1=1");
            object id = Get(example, "id");
            if (id != null && IsWritable(FieldOf(typeof(T), "id"), id) && IsSet(id))
                q.And("`id` = {0}", id);
            else
                q.Example(example);
            if (q.Args.Count == 0) return false;
            Execute(q);
            return true;
        }

        internal static SqlText With(this SqlText target, SqlText source)
        {
            target.Args.AddRange(source.Args);
            return target;
        }
    }
}
