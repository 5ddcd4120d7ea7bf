/*
 * Maps attribute-annotated entity classes onto SQLite tables and runs raw SQL for the business
 * layer. StreamContext owns the connection, the optional transaction and a Parameters list that
 * callers fill before a command. Run binds that list as @p0, @p1 … and clears it whether or not
 * the command succeeds, so values must be added just before the one command that uses them.
 * CriteriaRetrieve and Condition build SELECT text and append their values to that same list in
 * the order their placeholders are numbered. QueryRows reads every row into memory and walks it
 * with an index, and ZZTrace writes debug and error lines to standard error.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    /// <summary>
    /// One SQLite connection for the connection string named dbName. Only a writeable context
    /// keeps its connection and a transaction; any other opens a connection for each command.
    /// </summary>
    public class StreamContext
    {
        private string _ConnectionString;
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        /// <summary>
        /// Primary key columns per table name, cached for the life of this context.
        /// </summary>
        private Dictionary<string, string[]> _Keys = new Dictionary<string, string[]>();

        /// <summary>
        /// Values of the next command, bound in order as @p0, @p1 ...
        /// </summary>
        public List<object> Parameters = new List<object>();

        public StreamContext(string dbName)
        {
            // An unknown dbName has no entry in ConfigurationManager.ConnectionStrings, so
            // construction fails here.
            _ConnectionString = ConfigurationManager.ConnectionStrings[dbName].ConnectionString;
        }

        /// <summary>
        /// Setting true for the first time opens the kept connection and begins a transaction.
        /// Setting it again while a transaction exists, or setting false, does nothing.
        /// </summary>
        public bool Writeable
        {
            set
            {
                if (value && _Transaction == null)
                {
                    _Connection = new SqliteConnection(_ConnectionString);
                    _Connection.Open();
                    _Transaction = _Connection.BeginTransaction();
                }
            }
        }

        /// <summary>
        /// Begins a new transaction on the same connection right away, so later commands stay
        /// transactional. Writeable must have been set first.
        /// </summary>
        public void Commit()
        {
            _Transaction.Commit();
            _Transaction = _Connection.BeginTransaction();
        }

        /// <summary>
        /// Unlike Commit, no new transaction is begun here. Close later disposes the rolled-back
        /// one.
        /// </summary>
        public void RollBack()
        {
            _Transaction.Rollback();
        }

        /// <summary>
        /// Does nothing for a context that never became writeable. Afterwards Run opens a
        /// connection per command again, and Writeable can start afresh.
        /// </summary>
        public void Close()
        {
            if (_Connection == null) return;
            _Transaction?.Dispose();
            _Connection.Close();
            _Connection = null;
            _Transaction = null;
        }

        /// <summary>
        /// Uses the kept connection when writeable. Otherwise it opens one just for this command
        /// and closes it in finally.
        /// </summary>
        internal T Run<T>(string sql, Func<SqliteCommand, T> work)
        {
            SqliteConnection objConnection = _Connection;
            if (objConnection == null)
            {
                objConnection = new SqliteConnection(_ConnectionString);
                objConnection.Open();
            }
            try
            {
                using (SqliteCommand objCommand = objConnection.CreateCommand())
                {
                    objCommand.CommandText = sql;
                    objCommand.Transaction = _Transaction;
                    for (int i = 0; i < Parameters.Count; i++)
                    {
                        object oValue = Parameters[i];
                        // Dates are sent as invariant "yyyy-MM-dd HH:mm:ss" text, and
                        // DateTime.MinValue stands for no date, so it is bound as NULL.
                        if (oValue is DateTime)
                        {
                            DateTime dValue = (DateTime)oValue;
                            oValue = dValue == DateTime.MinValue ? null : dValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                        // A null value is bound as DBNull.Value.
                        objCommand.Parameters.AddWithValue("@p" + i, oValue ?? DBNull.Value);
                    }
                    return work(objCommand);
                }
            }
            finally
            {
                // Cleared even when the command throws, so a failed command's values never shift
                // the numbering of the next one.
                Parameters.Clear();
                if (objConnection != _Connection) objConnection.Close();
            }
        }

        /// <summary>
        /// Reads every row into memory before returning. The column names are passed out through a
        /// captured local, because an out parameter cannot be used inside the lambda.
        /// </summary>
        internal List<object[]> Read(string sql, out string[] names)
        {
            string[] oNames = null;
            List<object[]> objRows = Run(sql, cmd =>
            {
                List<object[]> rows = new List<object[]>();
                using (SqliteDataReader objReader = cmd.ExecuteReader())
                {
                    // Names are taken before any row is read, so an empty result still reports its
                    // columns.
                    oNames = Enumerable.Range(0, objReader.FieldCount).Select(objReader.GetName).ToArray();
                    while (objReader.Read())
                    {
                        object[] oRow = new object[objReader.FieldCount];
                        objReader.GetValues(oRow);
                        rows.Add(oRow);
                    }
                }
                return rows;
            });
            names = oNames;
            return objRows;
        }

        /// <summary>
        /// The primary key columns of a table, from SQLite's own PRAGMA table_info.
        /// </summary>
        internal string[] Keys(string table)
        {
            // The pending Parameters are set aside around this read, because Read clears them.
            // KeyWhere, for example, calls this while SaveChanges has already queued its SET
            // values.
            if (!_Keys.ContainsKey(table))
            {
                string[] oNames;
                List<object> objWaiting = Parameters;
                Parameters = new List<object>();
                _Keys[table] = Read("PRAGMA table_info(" + table + ")", out oNames)
                    .Where(r => Convert.ToInt32(r[5]) > 0).Select(r => (string)r[1]).ToArray();
                Parameters = objWaiting;
            }
            return _Keys[table];
        }

        /// <summary>
        /// Only properties carrying AttributeMapping are kept, in the order GetProperties returns
        /// them.
        /// </summary>
        private static List<KeyValuePair<AttributeMapping, PropertyInfo>> Mappings(Type type)
        {
            return type.GetProperties()
                .Select(p => new KeyValuePair<AttributeMapping, PropertyInfo>((AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping)), p))
                .Where(m => m.Key != null).ToList();
        }

        /// <summary>
        /// The table of the first mapped property, so a type with no mapped property cannot be used
        /// here.
        /// </summary>
        private static string TableOf(Type type)
        {
            return Mappings(type)[0].Key.TableName;
        }

        private string KeyWhere(EntityObject entity)
        {
            List<string> objTerms = new List<string>();
            foreach (var m in Mappings(entity.GetType()).Where(m => Keys(m.Key.TableName).Contains(m.Key.ColumnName)))
            {
                objTerms.Add(m.Key.ColumnName + " = @p" + Parameters.Count);
                Parameters.Add(m.Value.GetValue(entity, null));
            }
            return " WHERE " + string.Join(" AND ", objTerms);
        }

        /// <summary>
        /// Creates each entity through its parameterless constructor.
        /// </summary>
        private List<EntityObject> Load(Type type, string sql)
        {
            string[] oNames;
            List<EntityObject> objEntitys = new List<EntityObject>();
            foreach (object[] oRow in Read(sql, out oNames))
            {
                EntityObject objEntity = (EntityObject)Activator.CreateInstance(type);
                Fill(objEntity, oNames, oRow);
                objEntitys.Add(objEntity);
            }
            return objEntitys;
        }

        /// <summary>
        /// NULL becomes "" for strings and the type's default for other types (0,
        /// DateTime.MinValue). Dates are parsed from invariant text, and other values are converted
        /// with Convert.ChangeType.
        /// </summary>
        private static void Fill(EntityObject entity, string[] names, object[] row)
        {
            foreach (var m in Mappings(entity.GetType()))
            {
                object oValue = row[Array.IndexOf(names, m.Key.ColumnName)];
                Type oType = m.Value.PropertyType;
                if (oValue is DBNull || oValue == null)
                    oValue = oType == typeof(string) ? "" : Activator.CreateInstance(oType);
                else if (oType == typeof(DateTime))
                    oValue = DateTime.Parse(oValue.ToString(), CultureInfo.InvariantCulture);
                else
                    oValue = Convert.ChangeType(oValue, oType, CultureInfo.InvariantCulture);
                m.Value.SetValue(entity, oValue, null);
            }
            entity.Verified = true;
        }

        /// <summary>
        /// Sql appends the condition values to Parameters, and Read then binds and clears them.
        /// </summary>
        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve objRetrieve)
        {
            return Load(objRetrieve.EntityType, objRetrieve.Sql(TableOf(objRetrieve.EntityType), Parameters));
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve objRetrieve) where T : EntityObject
        {
            // Cast throws when a row's entity is not a T.
            return RetrieveEntitys(objRetrieve).Cast<T>().ToList();
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve objRetrieve)
        {
            // Reads every matching row unless Top limits the query, then returns the first, or
            // null.
            return RetrieveEntitys(objRetrieve).FirstOrDefault();
        }

        /// <summary>
        /// Fills the entity by its primary key; Verified tells whether the row was there.
        /// </summary>
        public void RetrieveEntity(EntityObject objEntity)
        {
            string[] oNames;
            // KeyWhere runs while the argument is built, so the key values are queued before Read
            // binds them. Fill, and with it Verified, only runs when a row came back; otherwise
            // the entity is left as it was.
            List<object[]> objRows = Read("SELECT * FROM " + TableOf(objEntity.GetType()) + KeyWhere(objEntity), out oNames);
            if (objRows.Count > 0) Fill(objEntity, oNames, objRows[0]);
        }

        /// <summary>
        /// Updates a Verified entity's row by its key, or inserts a new one.
        /// </summary>
        public void SaveChanges(EntityObject objEntity)
        {
            var objMappings = Mappings(objEntity.GetType());
            string sql;
            if (objEntity.Verified)
            {
                // The SET placeholders are numbered from 0 by position, which assumes Parameters
                // is empty on entry. Key columns are written too and then matched again in the
                // WHERE clause.
                sql = "UPDATE " + TableOf(objEntity.GetType()) + " SET " + string.Join(", ", objMappings.Select((m, i) => m.Key.ColumnName + " = @p" + i));
                Parameters.AddRange(objMappings.Select(m => m.Value.GetValue(objEntity, null)));
                sql += KeyWhere(objEntity);
            }
            else
            {
                sql = "INSERT INTO " + TableOf(objEntity.GetType()) + " (" + string.Join(", ", objMappings.Select(m => m.Key.ColumnName))
                    + ") VALUES (" + string.Join(", ", objMappings.Select((m, i) => "@p" + i)) + ")";
                Parameters.AddRange(objMappings.Select(m => m.Value.GetValue(objEntity, null)));
            }
            Run(sql, cmd => cmd.ExecuteNonQuery());
            // After an insert the entity counts as verified, so the next save updates the row.
            objEntity.Verified = true;
        }

        public void DeleteEntity(EntityObject objEntity)
        {
            // Deletes by primary key only, using the values the entity holds now.
            Run("DELETE FROM " + TableOf(objEntity.GetType()) + KeyWhere(objEntity), cmd => cmd.ExecuteNonQuery());
        }
    }

    public class EntityObject
    {
        /// <summary>
        /// True once the entity was loaded from or saved to its table.
        /// </summary>
        public bool Verified { get; set; }
    }

    /// <summary>
    /// StreamContext reads only TableName and ColumnName. ZZQLite and WebCellsPanel use Name as the
    /// key of a row's value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
        public string Name { get; set; } = "";
    }

    public class CriteriaRetrieve
    {
        private Condition _Condition;
        private List<string> _OrderBy = new List<string>();

        public Type EntityType { get; private set; }
        /// <summary>
        /// The most rows to read; 0 reads all.
        /// </summary>
        public int Top { get; set; }

        public CriteriaRetrieve(Type type)
        {
            EntityType = type;
        }

        public Condition NewCondition()
        {
            // Every call returns the same root condition.
            return _Condition ?? (_Condition = new Condition());
        }

        public void OrderBy(string column, bool ascending)
        {
            // The column text goes into the SQL as written. The order of calls sets the sort
            // priority.
            _OrderBy.Add(column + (ascending ? " ASC" : " DESC"));
        }

        /// <summary>
        /// Condition values are appended to the given list. Top becomes a LIMIT clause.
        /// </summary>
        internal string Sql(string table, List<object> values)
        {
            string where = _Condition == null ? "" : _Condition.Sql(values);
            return "SELECT * FROM " + table + (where == "" ? "" : " WHERE " + where)
                + (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy))
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>
    /// Terms that are AND-ed; the child conditions are OR-ed together and that group is AND-ed
    /// with the terms.
    /// </summary>
    public class Condition
    {
        private List<KeyValuePair<string, object>> _Terms = new List<KeyValuePair<string, object>>();
        private List<Condition> _Children = new List<Condition>();

        public void Equals(string column, object value)
        {
            // Stores the column with its operator; the placeholder number is given later by Sql.
            _Terms.Add(new KeyValuePair<string, object>(column + " = ", value));
        }

        public void GreaterThan(string column, object value)
        {
            _Terms.Add(new KeyValuePair<string, object>(column + " > ", value));
        }

        public void LessThan(string column, object value)
        {
            _Terms.Add(new KeyValuePair<string, object>(column + " < ", value));
        }

        /// <summary>
        /// The column contains the text; a blank column name adds nothing.
        /// </summary>
        public void Expression(string column, string text)
        {
            // The text is wrapped in % so that it matches anywhere in the column.
            if (column.Trim() != "")
                _Terms.Add(new KeyValuePair<string, object>(column + " LIKE ", "%" + text + "%"));
        }

        /// <summary>
        /// Each child becomes one alternative of the OR group.
        /// </summary>
        public Condition NewCondition()
        {
            Condition objCondition = new Condition();
            _Children.Add(objCondition);
            return objCondition;
        }

        internal string Sql(List<object> values)
        {
            List<string> objTerms = new List<string>();
            foreach (KeyValuePair<string, object> t in _Terms)
            {
                objTerms.Add(t.Key + "@p" + values.Count);
                values.Add(t.Value);
            }
            List<string> objOr = new List<string>();
            foreach (Condition c in _Children)
            {
                string s = c.Sql(values);
                if (s != "") objOr.Add("(" + s + ")");
            }
            if (objOr.Count > 0) objTerms.Add("(" + string.Join(" OR ", objOr) + ")");
            return string.Join(" AND ", objTerms);
        }
    }

    /// <summary>
    /// Reads the rows of CommandText, with the values waiting in the context's Parameters.
    /// </summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Index;

        public string CommandText { get; set; } = "";
        /// <summary>
        /// The most rows to read; 0 reads all.
        /// </summary>
        public int Top { get; set; }
        public string[] Names { get; private set; }

        public QueryRows(StreamContext trans)
        {
            _Trans = trans;
        }

        /// <summary>
        /// Every row is read from the database first; Top only trims the list afterwards.
        /// </summary>
        public void Open()
        {
            string[] oNames;
            _Rows = _Trans.Read(CommandText, out oNames);
            Names = oNames;
            if (Top > 0 && _Rows.Count > Top) _Rows.RemoveRange(Top, _Rows.Count - Top);
            _Index = 0;
        }

        public bool EOF
        {
            get { return _Index >= _Rows.Count; }
        }

        /// <summary>
        /// A column of the current row by position, valid only while EOF is false.
        /// </summary>
        public object this[int index]
        {
            get { return _Rows[_Index][index]; }
        }

        public void MoveNext()
        {
            _Index++;
        }

        /// <summary>
        /// Clearing the rows makes EOF true.
        /// </summary>
        public void Close()
        {
            _Rows.Clear();
        }
    }

    public static class ZZTrace
    {
        /// <summary>
        /// When false, Debug writes nothing. Error always writes.
        /// </summary>
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, object message)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine("DEBUG " + file + " " + message);
        }

        public static void Error(string file, object message)
        {
            Console.Error.WriteLine("ERROR " + file + " " + message);
        }
    }
}
