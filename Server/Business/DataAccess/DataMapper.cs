/*
 * Maps model classes to MySQL tables by reflection. A type name becomes a snake_case table name,
 * underscore-prefixed fields become columns, and only fields whose column exists in
 * information_schema take part. Search, Insert, Update and Delete turn the non-null mapped fields
 * into values or equality filters, bound as @p0, @p1… through Arg. Each statement then runs via
 * Command on a connection from DbConnection.Open, disposed after the call. Query and QueryTable
 * read rows back, Query converting each value with SetValue. Three concurrent caches keep table
 * names, column sets and field maps per type. Nothing here removes entries, so a column added
 * after first use is not seen by this process.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MySqlConnector;

namespace MELREVIO.Server.DataAccess
{
    /// <summary>
    /// Maps models to tables by name: class THSettlement → table t_h_settlement, field
    /// _parent_code → column parent_code. Fields without a column in the table are not mapped.
    /// The primary key is the column id. Values always go as parameters.
    /// </summary>
    public static class DataMapper
    {
        /// <summary>
        /// Column treated as the primary key. Update(obj) filters on it alone, and Insert writes
        /// the generated id back into the field mapped to it.
        /// </summary>
        private const string KeyColumn = "id";
        /// <summary>
        /// Model type → table name, computed once per type by TableOf.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, string> tables = new ConcurrentDictionary<Type, string>();
        /// <summary>
        /// Table name → its column names, compared case-insensitively and read from
        /// information_schema on first use.
        /// </summary>
        private static readonly ConcurrentDictionary<string, HashSet<string>> tableColumns = new ConcurrentDictionary<string, HashSet<string>>();
        /// <summary>
        /// Model type → column name → backing field, built once per type by Fields.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Dictionary<string, FieldInfo>> typeFields = new ConcurrentDictionary<Type, Dictionary<string, FieldInfo>>();

        /// <summary>The table of a model class: THSettlement → t_h_settlement.</summary>
        public static string TableOf(Type type)
        {
            // Puts an underscore before every capital except the first, then lowercases
            // everything. Each capital counts on its own: TWGoodsIn → t_w_goods_in, and
            // THSettlement → t_h_settlement.
            return tables.GetOrAdd(type, t =>
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in t.Name)
                {
                    if (char.IsUpper(c) && sb.Length > 0)
                    {
                        sb.Append('_');
                    }
                    sb.Append(char.ToLowerInvariant(c));
                }
                return sb.ToString();
            });
        }

        /// <summary>Rows whose columns equal every non-null mapped field of <paramref name="example"/>.</summary>
        public static List<T> Search<T>(T example, string orderBy = null) where T : new()
        {
            // Null fields are dropped by Values, so an example with every field null adds no where
            // clause and returns the whole table.
            List<KeyValuePair<string, object>> filters = Values(example);
            StringBuilder sql = new StringBuilder("select * from ").Append(TableOf(typeof(T)));
            Dictionary<string, object> args = new Dictionary<string, object>();
            AppendWhere(sql, filters, args);
            // orderBy is appended as raw SQL text, not as a parameter.
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql.Append(" order by ").Append(orderBy);
            }
            return Query<T>(sql.ToString(), args);
        }

        /// <summary>Inserts the non-null mapped fields and returns the new id (also set into the model's id field).</summary>
        public static long Insert<T>(T obj)
        {
            List<KeyValuePair<string, object>> values = Values(obj);
            // A model with no non-null mapped field throws rather than running an empty insert.
            if (values.Count == 0)
            {
                throw new ArgumentException("Nothing to insert into " + TableOf(typeof(T)));
            }
            Dictionary<string, object> args = new Dictionary<string, object>();
            // The column list and the parameter list come from the same values sequence. Arg
            // numbers the parameters in that order, so the first column pairs with @p0, the second
            // with @p1, and so on.
            string sql = "insert into " + TableOf(typeof(T)) + " (" + string.Join(", ", values.Select(v => v.Key)) + ") values ("
                + string.Join(", ", values.Select(v => Arg(args, v.Value))) + ")";
            using (MySqlConnection conn = DbConnection.Open())
            using (MySqlCommand cmd = Command(conn, sql, args))
            {
                cmd.ExecuteNonQuery();
                long id = cmd.LastInsertedId;
                FieldInfo key;
                // The id is written back only when it is positive, the model maps the id column,
                // and the field is still null. A caller-set id is kept. A non-nullable key field
                // boxes to a non-null value, so it is never overwritten.
                if (id > 0 && Fields(typeof(T)).TryGetValue(KeyColumn, out key) && key.GetValue(obj) == null)
                {
                    SetValue(key, obj, id);
                }
                return id;
            }
        }

        /// <summary>Writes the non-null mapped fields of <paramref name="obj"/> into the row with its id; returns the rows changed.</summary>
        public static int Update<T>(T obj)
        {
            List<KeyValuePair<string, object>> values = Values(obj);
            // The id is read from the non-null values, so a null id field, or a model without an
            // id column, throws.
            object id = values.Where(v => v.Key == KeyColumn).Select(v => v.Value).FirstOrDefault();
            if (id == null)
            {
                throw new ArgumentException("Update of " + TableOf(typeof(T)) + " needs the id");
            }
            // The id is removed from the set list and becomes the only filter. If no other field
            // is non-null, the private Update returns 0 without touching the database.
            return Update(values.Where(v => v.Key != KeyColumn).ToList(), new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>(KeyColumn, id) }, typeof(T));
        }

        /// <summary>Writes the non-null mapped fields of <paramref name="values"/> into the rows matching <paramref name="where"/>'s non-null fields.</summary>
        public static int Update<T>(T values, T where)
        {
            // Both models go through Values, so only their non-null fields are used. A where model
            // with every field null throws in the private Update, but only when there is something
            // to set.
            return Update(Values(values), Values(where), typeof(T));
        }

        /// <summary>Deletes the rows matching every non-null mapped field of <paramref name="example"/> (at least one is needed).</summary>
        public static int Delete<T>(T example)
        {
            List<KeyValuePair<string, object>> filters = Values(example);
            // Refuses an empty filter, so an all-null example cannot delete the whole table.
            if (filters.Count == 0)
            {
                throw new ArgumentException("Delete from " + TableOf(typeof(T)) + " needs a filter");
            }
            StringBuilder sql = new StringBuilder("delete from ").Append(TableOf(typeof(T)));
            Dictionary<string, object> args = new Dictionary<string, object>();
            AppendWhere(sql, filters, args);
            return Execute(sql.ToString(), args);
        }

        /// <summary>Runs a query with @name parameters and maps each row onto a new T by column name.</summary>
        public static List<T> Query<T>(string sql, IDictionary<string, object> args = null) where T : new()
        {
            // The field map is fetched once before the loop and reused for every row.
            Dictionary<string, FieldInfo> fields = Fields(typeof(T));
            List<T> list = new List<T>();
            using (MySqlConnection conn = DbConnection.Open())
            using (MySqlCommand cmd = Command(conn, sql, args))
            using (MySqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    T item = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        FieldInfo field;
                        // NULL values and columns without a matching field are skipped, leaving
                        // that field at its default. The lookup is case-insensitive, so a column
                        // returned as GOODS_CODE still reaches _goods_code.
                        if (!reader.IsDBNull(i) && fields.TryGetValue(reader.GetName(i).ToLowerInvariant(), out field))
                        {
                            SetValue(field, item, reader.GetValue(i));
                        }
                    }
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>Runs a query with @name parameters; each row as column name → value (null for NULL).</summary>
        public static List<Hashtable> QueryTable(string sql, IDictionary<string, object> args = null)
        {
            List<Hashtable> list = new List<Hashtable>();
            using (MySqlConnection conn = DbConnection.Open())
            using (MySqlCommand cmd = Command(conn, sql, args))
            using (MySqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Hashtable row = new Hashtable();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Keys keep the case the server returns them in, because Hashtable is
                        // case-sensitive. If two result columns share a name, the later one
                        // overwrites the earlier.
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }
                    list.Add(row);
                }
            }
            return list;
        }

        /// <summary>Runs a statement with @name parameters; returns the rows affected.</summary>
        public static int Execute(string sql, IDictionary<string, object> args = null)
        {
            using (MySqlConnection conn = DbConnection.Open())
            using (MySqlCommand cmd = Command(conn, sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Runs a query with @name parameters; the first column of the first row, or null.</summary>
        public static object Scalar(string sql, IDictionary<string, object> args = null)
        {
            using (MySqlConnection conn = DbConnection.Open())
            using (MySqlCommand cmd = Command(conn, sql, args))
            {
                object value = cmd.ExecuteScalar();
                // ExecuteScalar gives null when there are no rows and DBNull for a NULL value;
                // both reach the caller as null.
                return value == DBNull.Value ? null : value;
            }
        }

        private static int Update(List<KeyValuePair<string, object>> values, List<KeyValuePair<string, object>> filters, Type type)
        {
            // Nothing to set returns 0 before the filter check, so no statement runs.
            if (values.Count == 0)
            {
                return 0;
            }
            if (filters.Count == 0)
            {
                throw new ArgumentException("Update of " + TableOf(type) + " needs a filter");
            }
            Dictionary<string, object> args = new Dictionary<string, object>();
            // Set parameters and where parameters share one args dictionary, so their numbering
            // continues. Setting a and b and filtering on id gives @p0, @p1 and @p2.
            StringBuilder sql = new StringBuilder("update ").Append(TableOf(type)).Append(" set ")
                .Append(string.Join(", ", values.Select(v => v.Key + " = " + Arg(args, v.Value))));
            AppendWhere(sql, filters, args);
            return Execute(sql.ToString(), args);
        }

        /// <summary>
        /// Every filter is an equality joined with and. Values never passes a null, so "column is
        /// null" filters cannot be built here.
        /// </summary>
        private static void AppendWhere(StringBuilder sql, List<KeyValuePair<string, object>> filters, Dictionary<string, object> args)
        {
            for (int i = 0; i < filters.Count; i++)
            {
                sql.Append(i == 0 ? " where " : " and ").Append(filters[i].Key).Append(" = ").Append(Arg(args, filters[i].Value));
            }
        }

        private static string Arg(Dictionary<string, object> args, object value)
        {
            // The name comes from the dictionary's current count, so names are unique only if one
            // dictionary is used for the whole statement.
            string name = "@p" + args.Count;
            args.Add(name, value);
            return name;
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, IDictionary<string, object> args)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            if (args != null)
            {
                foreach (KeyValuePair<string, object> arg in args)
                {
                    // Null becomes DBNull, and an enum becomes its underlying integer, so enums
                    // are stored as numbers.
                    object value = arg.Value ?? DBNull.Value;
                    if (value is Enum)
                    {
                        value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
                    }
                    // Keys without @ get one, so callers of Query may pass either "table" or
                    // "@table".
                    cmd.Parameters.AddWithValue(arg.Key.StartsWith("@") ? arg.Key : "@" + arg.Key, value);
                }
            }
            return cmd;
        }

        /// <summary>Column → value of the non-null fields that the model's table has.</summary>
        private static List<KeyValuePair<string, object>> Values(object obj)
        {
            // A null model yields no values, which makes Insert and Delete throw and Search read
            // the whole table.
            if (obj == null)
            {
                return new List<KeyValuePair<string, object>>();
            }
            // The first use of a table queries information_schema and throws if the table is
            // missing.
            HashSet<string> columns = Columns(TableOf(obj.GetType()));
            // Value-type fields that are not nullable are never null, so they are always written
            // or filtered, even when 0.
            return Fields(obj.GetType())
                .Where(f => columns.Contains(f.Key))
                .Select(f => new KeyValuePair<string, object>(f.Key, f.Value.GetValue(obj)))
                .Where(v => v.Value != null)
                .ToList();
        }

        /// <summary>The columns of a table in the current database.</summary>
        private static HashSet<string> Columns(string table)
        {
            return tableColumns.GetOrAdd(table, t =>
            {
                HashSet<string> set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (Hashtable row in QueryTable("select column_name from information_schema.columns where table_schema = database() and table_name = @table",
                    new Dictionary<string, object> { { "@table", t } }))
                {
                    // column_name is read under either key case, because the Hashtable keeps
                    // whatever case the server used.
                    set.Add(Convert.ToString(row["column_name"] ?? row["COLUMN_NAME"]));
                }
                // An empty set means the current database has no such table. The factory throws,
                // so nothing is cached and the next call retries.
                if (set.Count == 0)
                {
                    throw new InvalidOperationException("No table " + t);
                }
                return set;
            });
        }

        /// <summary>Instance fields named _column (own and inherited), by column name.</summary>
        private static Dictionary<string, FieldInfo> Fields(Type type)
        {
            return typeFields.GetOrAdd(type, t =>
            {
                Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>(StringComparer.OrdinalIgnoreCase);
                // Walks from the type up its base classes, derived first. The ContainsKey check
                // lets a derived field win over a base field with the same column name.
                for (Type current = t; current != null && current != typeof(object); current = current.BaseType)
                {
                    foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields named _x, with at least one character after the underscore
                        // and a scalar type, are kept; _parent_code maps to parent_code.
                        if (field.Name.Length > 1 && field.Name[0] == '_' && IsColumnType(field.FieldType) && !fields.ContainsKey(field.Name.Substring(1)))
                        {
                            fields.Add(field.Name.Substring(1), field);
                        }
                    }
                }
                return fields;
            });
        }

        private static bool IsColumnType(Type type)
        {
            // Nullable types are unwrapped first, so int? and DateTime? count as columns.
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(byte[]) || t == typeof(Guid);
        }

        private static void SetValue(FieldInfo field, object target, object value)
        {
            Type t = Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType;
            object converted;
            // Values already of the field's type are assigned as they are.
            if (value == null || t.IsInstanceOfType(value))
            {
                converted = value;
            }
            else if (t.IsEnum)
            {
                // Enums are built from the underlying integer, so a column holding 2 becomes the
                // enum member whose value is 2.
                converted = Enum.ToObject(t, Convert.ChangeType(value, Enum.GetUnderlyingType(t)));
            }
            else if (t == typeof(Guid))
            {
                // Guid columns are parsed from their string form.
                converted = Guid.Parse(Convert.ToString(value));
            }
            else
            {
                // Other values go through Convert.ChangeType, so a long read from MySQL can fill
                // an int field. A value out of range, such as 3000000000 into an int, throws
                // OverflowException.
                converted = Convert.ChangeType(value, t);
            }
            field.SetValue(target, converted);
        }
    }
}
