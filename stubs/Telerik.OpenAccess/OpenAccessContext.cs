// Stand-in for the Telerik OpenAccess ORM (see README.md). It keeps the surface the project uses and hands the
// work on to MySqlConnector and MariaDB. Mapping: a class is a table, a property a column, the key is <Class>Id
// (a new Guid when empty), and a navigation property such as Job.PdfConverter is filled from its <Name>Id.
// The model is the set of IQueryable<T> properties of the context class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using MySqlConnector;

namespace Telerik.OpenAccess
{
    public interface IUnitOfWork : IDisposable
    {
        void Add(object entity);

        void Delete(object entity);

        void SaveChanges();
    }

    public class OpenAccessContext : IUnitOfWork
    {
        private readonly string _connectionString;
        private readonly Dictionary<object, Dictionary<string, object>> _tracked = new Dictionary<object, Dictionary<string, object>>();
        private readonly List<object> _added = new List<object>();
        private readonly List<object> _deleted = new List<object>();

        public OpenAccessContext(string connectionString)
        {
            _connectionString = connectionString;
        }

        internal string ConnectionString => _connectionString;

        /// <summary>
        /// The entity types of the model: the element types of the context's IQueryable properties.
        /// </summary>
        internal IEnumerable<Type> EntityTypes =>
            GetType().GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IQueryable<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0])
                .Distinct();

        internal MySqlConnection OpenConnection(bool withDatabase = true)
        {
            var builder = new MySqlConnectionStringBuilder(_connectionString);
            // SQL Server names a port after a comma ("host,3307"); MySqlConnector takes it as a port of its own.
            int comma = builder.Server.LastIndexOf(',');
            if (comma > 0 && uint.TryParse(builder.Server.Substring(comma + 1), out uint port))
            {
                builder.Server = builder.Server.Substring(0, comma);
                builder.Port = port;
            }
            if (!withDatabase)
            {
                builder.Database = string.Empty;
            }
            var connection = new MySqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        internal string DatabaseName => new MySqlConnectionStringBuilder(_connectionString).Database;

        /// <summary>
        /// Reads every row of the table of T. Rows already tracked keep their identity; unchanged ones are refreshed.
        /// </summary>
        protected IQueryable<T> GetAll<T>() where T : class, new()
        {
            // Each call reads the whole table at once, so any LINQ applied to the result runs in
            // memory. OpenAccess instead gives a query that is translated to SQL and run when
            // enumerated.
            return Load(typeof(T)).Cast<T>().ToList().AsQueryable();
        }

        private List<object> Load(Type type)
        {
            lock (_tracked)
            {
                var result = new List<object>();
                var columns = Columns(type);
                using (var connection = OpenConnection())
                using (var command = new MySqlCommand("SELECT * FROM `" + type.Name + "`", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var key = Coerce(reader[KeyName(type)], typeof(Guid));
                        object entity = _tracked.Keys.FirstOrDefault(e => e.GetType() == type && Equals(KeyOf(e), key));
                        bool changed = entity != null && IsChanged(entity);
                        if (entity == null)
                        {
                            entity = Activator.CreateInstance(type);
                        }
                        if (!changed)
                        {
                            foreach (var column in columns)
                            {
                                int ordinal = TryOrdinal(reader, column.Name);
                                if (ordinal >= 0 && !reader.IsDBNull(ordinal))
                                {
                                    column.SetValue(entity, Coerce(reader.GetValue(ordinal), column.PropertyType));
                                }
                                else
                                {
                                    column.SetValue(entity, DefaultOf(column.PropertyType));
                                }
                            }
                            _tracked[entity] = Snapshot(entity);
                        }
                        result.Add(entity);
                    }
                }

                // Navigation properties are filled from their <Name>Id column.
                var entityTypes = EntityTypes.ToList();
                // Referenced objects are read eagerly on every read, and so are their own
                // references in turn, whereas OpenAccess loads navigation properties lazily on
                // first access. A navigation property is not a simple type, so it is never saved:
                // only its <Name>Id column reaches the database. In OpenAccess, setting the
                // referenced object is enough to save the reference.
                foreach (var navigation in type.GetProperties().Where(p => entityTypes.Contains(p.PropertyType)))
                {
                    var idProperty = type.GetProperty(navigation.Name + "Id");
                    if (idProperty == null)
                    {
                        continue;
                    }
                    var targets = Load(navigation.PropertyType);
                    foreach (var entity in result)
                    {
                        var id = idProperty.GetValue(entity);
                        navigation.SetValue(entity, targets.FirstOrDefault(t => Equals(KeyOf(t), id)));
                    }
                }
                return result;
            }
        }

        private static int TryOrdinal(DbDataReader reader, string name)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public void Add(object entity)
        {
            lock (_tracked)
            {
                if (!_added.Contains(entity) && !_tracked.ContainsKey(entity))
                {
                    _added.Add(entity);
                }
            }
        }

        public void Delete(object entity)
        {
            lock (_tracked)
            {
                if (_added.Remove(entity))
                {
                    return;
                }
                if (!_deleted.Contains(entity))
                {
                    _deleted.Add(entity);
                }
            }
        }

        public void Delete(IEnumerable entities)
        {
            foreach (var entity in entities.Cast<object>().ToList())
            {
                Delete(entity);
            }
        }

        /// <summary>
        /// Writes the added, changed and deleted objects in one transaction. Only changed columns are updated.
        /// </summary>
        public void SaveChanges()
        {
            lock (_tracked)
            {
                using (var connection = OpenConnection())
                using (var transaction = connection.BeginTransaction())
                {
                    foreach (var entity in _deleted)
                    {
                        var type = entity.GetType();
                        Execute(connection, transaction, "DELETE FROM `" + type.Name + "` WHERE `" + KeyName(type) + "` = @key",
                            new Dictionary<string, object> { { "@key", KeyOf(entity) } });
                    }
                    foreach (var pair in _tracked.Where(t => !_deleted.Contains(t.Key)).ToList())
                    {
                        var changes = Columns(pair.Key.GetType()).Where(c => !Equals(c.GetValue(pair.Key), pair.Value[c.Name])).ToList();
                        if (changes.Count == 0)
                        {
                            continue;
                        }
                        var type = pair.Key.GetType();
                        var values = changes.ToDictionary(c => "@" + c.Name, c => c.GetValue(pair.Key));
                        values["@key"] = KeyOf(pair.Key);
                        Execute(connection, transaction, "UPDATE `" + type.Name + "` SET " +
                            string.Join(", ", changes.Select(c => "`" + c.Name + "` = @" + c.Name)) +
                            " WHERE `" + KeyName(type) + "` = @key", values);
                    }
                    foreach (var entity in _added)
                    {
                        var type = entity.GetType();
                        var keyProperty = type.GetProperty(KeyName(type));
                        if (keyProperty != null && Equals(keyProperty.GetValue(entity), Guid.Empty))
                        {
                            keyProperty.SetValue(entity, Guid.NewGuid());
                        }
                        var columns = Columns(type);
                        Execute(connection, transaction, "INSERT INTO `" + type.Name + "` (" +
                            string.Join(", ", columns.Select(c => "`" + c.Name + "`")) + ") VALUES (" +
                            string.Join(", ", columns.Select(c => "@" + c.Name)) + ")",
                            columns.ToDictionary(c => "@" + c.Name, c => c.GetValue(entity)));
                    }
                    transaction.Commit();
                }
                foreach (var entity in _deleted)
                {
                    _tracked.Remove(entity);
                }
                foreach (var entity in _added.Concat(_tracked.Keys.ToList()))
                {
                    _tracked[entity] = Snapshot(entity);
                }
                _added.Clear();
                _deleted.Clear();
            }
        }

        /// <summary>
        /// This and ExecuteNonQuery each open their own connection and commit at once, apart from
        /// any pending SaveChanges work. OpenAccess runs such commands in the context's own
        /// transaction, which SaveChanges then commits.
        /// </summary>
        public T ExecuteScalar<T>(string commandText, params DbParameter[] parameters)
        {
            using (var connection = OpenConnection())
            using (var command = new MySqlCommand(commandText, connection))
            {
                AddParameters(command, parameters);
                return (T)Coerce(command.ExecuteScalar(), typeof(T));
            }
        }

        public int ExecuteNonQuery(string commandText, params DbParameter[] parameters)
        {
            using (var connection = OpenConnection())
            using (var command = new MySqlCommand(commandText, connection))
            {
                AddParameters(command, parameters);
                return command.ExecuteNonQuery();
            }
        }

        // Any DbParameter (such as the SqlParameter of code written for SQL Server) hands on its name and value.
        private static void AddParameters(MySqlCommand command, DbParameter[] parameters)
        {
            foreach (var parameter in parameters)
            {
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            }
        }

        public ISchemaHandler GetSchemaHandler()
        {
            return new SchemaHandler(this);
        }

        public void Dispose()
        {
            lock (_tracked)
            {
                _tracked.Clear();
                _added.Clear();
                _deleted.Clear();
            }
        }

        private static void Execute(MySqlConnection connection, MySqlTransaction transaction, string sql, Dictionary<string, object> values)
        {
            using (var command = new MySqlCommand(sql, connection, transaction))
            {
                foreach (var value in values)
                {
                    command.Parameters.AddWithValue(value.Key, value.Value ?? DBNull.Value);
                }
                command.ExecuteNonQuery();
            }
        }

        internal static string KeyName(Type type) => type.Name + "Id";

        private static object KeyOf(object entity) => entity.GetType().GetProperty(KeyName(entity.GetType()))?.GetValue(entity);

        /// <summary>
        /// The mapped columns of a type: its public read-write properties of a simple type.
        /// </summary>
        internal static List<PropertyInfo> Columns(Type type)
        {
            return type.GetProperties().Where(p => p.CanRead && p.CanWrite && IsSimple(p.PropertyType)).ToList();
        }

        internal static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(decimal);
        }

        private Dictionary<string, object> Snapshot(object entity)
        {
            return Columns(entity.GetType()).ToDictionary(c => c.Name, c => c.GetValue(entity));
        }

        private bool IsChanged(object entity)
        {
            var original = _tracked[entity];
            return Columns(entity.GetType()).Any(c => !Equals(c.GetValue(entity), original[c.Name]));
        }

        private static object DefaultOf(Type type) => type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;

        private static object Coerce(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return DefaultOf(type);
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(Guid))
            {
                return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt32(value));
            }
            return Convert.ChangeType(value, type);
        }
    }
}
