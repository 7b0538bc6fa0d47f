// Stand-in for SQL Server: the served databases (SQLite files) and the one accepted login.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Server
    {
        private readonly string _folder;
        private readonly List<string> _databases;

        public string User { get; private set; }
        public string Password { get; private set; }
        public string DefaultDatabase { get { return _databases[0]; } }

        public Server(string folder, List<string> databases, string user, string password)
        {
            _folder = folder;
            _databases = databases;
            User = user;
            Password = password;
            Directory.CreateDirectory(folder);
            foreach (string name in databases)
            {
                using (var connection = Open(name))
                {
                    new SqliteCommand("PRAGMA journal_mode = WAL", connection).ExecuteNonQuery();
                }
            }
        }

        /// <summary>The served name as written on the command line, or null.</summary>
        public string Find(string name)
        {
            return _databases.Find(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
        }

        public SqliteConnection Open(string name)
        {
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = Path.Combine(_folder, Find(name) + ".db"),
                DefaultTimeout = 30,
                Pooling = false
            }.ToString());
            connection.Open();
            return connection;
        }
    }
}
