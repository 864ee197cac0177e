// Stand-in for the Telerik OpenAccess schema handler (see README.md): the schema is made from the context's model
// on MariaDB through MySqlConnector.
using System;
using System.Collections.Generic;
using System.Linq;
using MySqlConnector;

namespace Telerik.OpenAccess
{
    public interface ISchemaHandler
    {
        bool DatabaseExists();

        void CreateDatabase();

        string CreateDDLScript();

        void ExecuteDDLScript(string script);
    }

    internal class SchemaHandler : ISchemaHandler
    {
        private readonly OpenAccessContext _context;

        public SchemaHandler(OpenAccessContext context)
        {
            _context = context;
        }

        public bool DatabaseExists()
        {
            using (var connection = _context.OpenConnection(false))
            using (var command = new MySqlCommand("SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @name", connection))
            {
                command.Parameters.AddWithValue("@name", _context.DatabaseName);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        public void CreateDatabase()
        {
            using (var connection = _context.OpenConnection(false))
            using (var command = new MySqlCommand("CREATE DATABASE `" + _context.DatabaseName.Replace("`", "``") + "`", connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The statements that bring the database to the model: each missing table is created and each missing
        /// column added. Empty when the database matches the model.
        /// </summary>
        public string CreateDDLScript()
        {
            var existing = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            using (var connection = _context.OpenConnection())
            using (var command = new MySqlCommand("SELECT TABLE_NAME, COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = @name", connection))
            {
                command.Parameters.AddWithValue("@name", _context.DatabaseName);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!existing.ContainsKey(reader.GetString(0)))
                        {
                            existing[reader.GetString(0)] = new List<string>();
                        }
                        existing[reader.GetString(0)].Add(reader.GetString(1));
                    }
                }
            }

            var script = new List<string>();
            foreach (var type in _context.EntityTypes)
            {
                var columns = OpenAccessContext.Columns(type);
                if (!existing.TryGetValue(type.Name, out var present))
                {
                    script.Add("CREATE TABLE `" + type.Name + "` (" +
                        string.Join(", ", columns.Select(c => "`" + c.Name + "` " + SqlType(c.PropertyType, c.Name == OpenAccessContext.KeyName(type)))) +
                        ", PRIMARY KEY (`" + OpenAccessContext.KeyName(type) + "`));");
                    continue;
                }
                foreach (var column in columns.Where(c => !present.Contains(c.Name, StringComparer.OrdinalIgnoreCase)))
                {
                    script.Add("ALTER TABLE `" + type.Name + "` ADD COLUMN `" + column.Name + "` " + SqlType(column.PropertyType, false) + ";");
                }
            }
            return string.Join(Environment.NewLine, script);
        }

        public void ExecuteDDLScript(string script)
        {
            if (string.IsNullOrWhiteSpace(script))
            {
                return;
            }
            using (var connection = _context.OpenConnection())
            using (var command = new MySqlCommand(script, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private static string SqlType(Type type, bool key)
        {
            bool nullable = Nullable.GetUnderlyingType(type) != null || !type.IsValueType;
            type = Nullable.GetUnderlyingType(type) ?? type;
            string sql;
            if (type == typeof(Guid)) sql = "CHAR(36)";
            else if (type == typeof(string)) sql = "LONGTEXT";
            else if (type == typeof(bool)) sql = "TINYINT(1)";
            else if (type == typeof(DateTime)) sql = "DATETIME(3)";
            else if (type == typeof(long)) sql = "BIGINT";
            else if (type == typeof(double) || type == typeof(float)) sql = "DOUBLE";
            else if (type == typeof(decimal)) sql = "DECIMAL(18,4)";
            else sql = "INT";
            if (key)
            {
                return sql + " NOT NULL";
            }
            return sql + (nullable || type == typeof(DateTime) || type == typeof(Guid) ? " NULL" : " NOT NULL DEFAULT 0");
        }
    }
}
