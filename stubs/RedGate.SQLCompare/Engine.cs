// Stand-in for the SQL Compare engine that the setup program's RedgateHelper uses (see README.md). A database is a
// list of tables, each with its columns: read from a snapshot file (XML: <Snapshot><Table Name PrimaryKey><Column
// Name Type/>...) or from a live MariaDB database through MySqlConnector. Comparing the snapshot with the live
// database finds the tables and columns the live one lacks, and the work built from those differences adds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MySqlConnector;

namespace RedGate.SQLCompare.Engine
{
    public class ConnectionProperties
    {
        public ConnectionProperties(string serverName, string databaseName, string userName, string password)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            UserName = userName;
            Password = password;
        }

        public string ServerName { get; }

        public string DatabaseName { get; }

        public string UserName { get; }

        public string Password { get; }

        internal MySqlConnection Open()
        {
            // SQL Server names a port after a comma ("host,3307"); MySqlConnector takes it as a port of its own.
            string[] hostAndPort = ServerName.Split(',');
            var builder = new MySqlConnectionStringBuilder
            {
                Server = hostAndPort[0],
                Port = hostAndPort.Length > 1 ? uint.Parse(hostAndPort[1]) : 3306,
                Database = DatabaseName,
                UserID = UserName,
                Password = Password
            };
            var connection = new MySqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }
    }

    // How a table of the first database compares with the second: the same, only in one of them, or with columns
    // that only the first has.
    public enum DifferenceType
    {
        Equal,
        OnlyIn1,
        OnlyIn2,
        Different
    }

    public class Difference
    {
        internal Difference(string name, DifferenceType type, IList<string> statements)
        {
            Name = name;
            Type = type;
            Statements = statements;
        }

        // The table's name.
        public string Name { get; }

        public DifferenceType Type { get; }

        // Only selected differences go into the work built from them.
        public bool Selected { get; set; }

        // The statements that give the second database what the first has for this table.
        internal IList<string> Statements { get; }
    }

    public class Differences : IEnumerable<Difference>
    {
        private readonly List<Difference> _items;

        internal Differences(List<Difference> items)
        {
            _items = items;
        }

        public IEnumerator<Difference> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal class Table
    {
        public string Name;
        public string PrimaryKey;
        // Column name and its SQL type, in order.
        public List<KeyValuePair<string, string>> Columns = new List<KeyValuePair<string, string>>();
    }

    public class Database : IDisposable
    {
        private readonly List<Table> _tables = new List<Table>();

        /// <summary>
        /// Reads the tables and columns of the live database.
        /// </summary>
        public void Register(ConnectionProperties connection)
        {
            _tables.Clear();
            using (MySqlConnection open = connection.Open())
            using (var command = new MySqlCommand("SELECT TABLE_NAME, COLUMN_NAME, COLUMN_TYPE, IS_NULLABLE, COLUMN_KEY FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = @name ORDER BY TABLE_NAME, ORDINAL_POSITION", open))
            {
                command.Parameters.AddWithValue("@name", connection.DatabaseName);
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Table table = Find(reader.GetString(0));
                        if (table == null)
                        {
                            table = new Table { Name = reader.GetString(0) };
                            _tables.Add(table);
                        }
                        table.Columns.Add(new KeyValuePair<string, string>(reader.GetString(1), reader.GetString(2) + (reader.GetString(3) == "YES" ? " NULL" : " NOT NULL")));
                        if (reader.GetString(4) == "PRI")
                        {
                            table.PrimaryKey = reader.GetString(1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the tables and columns of a snapshot file.
        /// </summary>
        public void LoadFromDisk(string fileName)
        {
            _tables.Clear();
            foreach (XElement element in XElement.Load(fileName).Elements("Table"))
            {
                var table = new Table { Name = (string)element.Attribute("Name"), PrimaryKey = (string)element.Attribute("PrimaryKey") };
                foreach (XElement column in element.Elements("Column"))
                {
                    table.Columns.Add(new KeyValuePair<string, string>((string)column.Attribute("Name"), (string)column.Attribute("Type")));
                }
                _tables.Add(table);
            }
        }

        /// <summary>
        /// Compares this database (the first) with the other (the second), table by table; names are compared
        /// without regard to case.
        /// </summary>
        public Differences CompareWith(Database other)
        {
            var items = new List<Difference>();
            foreach (Table table in _tables)
            {
                Table otherTable = other.Find(table.Name);
                if (otherTable == null)
                {
                    string create = "CREATE TABLE `" + table.Name + "` (" + string.Join(", ", table.Columns.Select(c => "`" + c.Key + "` " + c.Value))
                        + (string.IsNullOrEmpty(table.PrimaryKey) ? "" : ", PRIMARY KEY (`" + table.PrimaryKey + "`)") + ")";
                    items.Add(new Difference(table.Name, DifferenceType.OnlyIn1, new List<string> { create }));
                    continue;
                }

                List<string> statements = table.Columns
                    .Where(c => !otherTable.Columns.Any(o => string.Equals(o.Key, c.Key, StringComparison.OrdinalIgnoreCase)))
                    .Select(c => "ALTER TABLE `" + otherTable.Name + "` ADD COLUMN `" + c.Key + "` " + c.Value)
                    .ToList();
                items.Add(new Difference(table.Name, statements.Count > 0 ? DifferenceType.Different : DifferenceType.Equal, statements));
            }

            foreach (Table table in other._tables.Where(t => Find(t.Name) == null))
            {
                items.Add(new Difference(table.Name, DifferenceType.OnlyIn2, new List<string>()));
            }
            return new Differences(items);
        }

        public void Dispose()
        {
            _tables.Clear();
        }

        private Table Find(string name)
        {
            return _tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class Work
    {
        /// <summary>
        /// The statements of the selected differences, one a line, that bring the second database to the first.
        /// </summary>
        public string ExecutionBlock { get; private set; } = string.Empty;

        public void BuildFromDifferences(Differences differences)
        {
            ExecutionBlock = string.Join(Environment.NewLine, differences.Where(d => d.Selected).SelectMany(d => d.Statements).Select(s => s + ";"));
        }

        /// <summary>
        /// Runs the execution block on the database.
        /// </summary>
        public void Execute(ConnectionProperties connection)
        {
            if (string.IsNullOrWhiteSpace(ExecutionBlock))
            {
                return;
            }
            using (MySqlConnection open = connection.Open())
            using (var command = new MySqlCommand(ExecutionBlock, open))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
