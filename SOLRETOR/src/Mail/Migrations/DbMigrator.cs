/*
 * Brings the e-mail database schema to the latest version inside one transaction, on a single
 * connection opened at construction. Migrate first runs InitialMigration, which creates any
 * missing tables. It then reads the highest recorded version and runs each listed migration with a
 * higher number, recording that number after it. Migrations call back into ExecuteNonQuery and
 * ExecuteScalar, which attach the pending transaction while Migrate holds one. The connection
 * stays open until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SOLRETOR.Mail.Migrations
{
    internal class DbMigrator : IDisposable
    {
        private readonly string _connectionString;
        private readonly SqlConnection _connection;
        /// <summary>
        /// Non-null only while Migrate runs. Commands created during that time must be enlisted in
        /// it, because SqlClient refuses a command that lacks the pending transaction on its
        /// connection.
        /// </summary>
        private SqlTransaction _transaction;

        private bool _isDisposed = false;

        public DbMigrator(string connectionString)
        {
            if (connectionString == null) throw new ArgumentNullException(nameof(connectionString));

            _connectionString = connectionString;
            _connection = new SqlConnection(connectionString);
            _connection.Open();
        }

        /// <summary>
        /// Veri tabanını her zaman için son sürüme upgrade eder.
        /// </summary>
        public void Migrate()
        {
            // Migrations are compared with the stored version and run in list order, so entries
            // must appear in ascending version order.
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);

            // 1. Tüm migration instance'larını oluştur.
            var migrations = new List<IDbMigration>()
            {
                new V1(),
            };

            using (var transaction = _transaction = _connection.BeginTransaction())
            {
                // 2. Initial migration'ı çalıştır.
                var initialMigration = new InitialMigration();
                ExecuteMigration(initialMigration);

                // 3. Database versiyonunu al.
                int dbVersion = GetDbVersionNumber();

                // 4. Versiyonu veritabanıyla uyuşmayan migration'ları çalıştır.
                foreach (var migration in migrations)
                {
                    // Example: on a fresh database the version table is empty and
                    // GetDbVersionNumber returns -1, so V1 runs and records 1. On the next start,
                    // 1 is not above 1, so V1 is skipped.
                    if (migration.VersionNumber > dbVersion)
                    {
                        ExecuteMigration(migration);
                        SetDbVersionNumber(migration.VersionNumber);

                        _transaction.Commit();
                    }
                }
            }

            _transaction = null;
        }

        private void ExecuteMigration(IDbMigration migration)
        {
            try
            {
                migration.Execute(this);
            }
            catch
            {
                // The field is cleared before the rollback so that nothing later enlists a
                // finished transaction. The original exception is then rethrown unchanged.
                var t = _transaction;

                _transaction = null;

                t.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Veritabanının versiyon numarasını döndürür.
        /// </summary>
        public int GetDbVersionNumber()
        {
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);

            string query = "SELECT TOP 1 [VersionNumber] FROM [SOLRETOREmailRobotDbVersion] ORDER BY [VersionNumber] DESC";

            var v = ExecuteScalar(query);

            // When there is no row the result is null, which is reported as -1 so that every
            // listed migration counts as newer.
            return v == null ? -1 : (int)v;
        }

        private void SetDbVersionNumber(int versionNumber)
        {
            // VersionNumber is the table's primary key, so recording the same number twice fails.
            string query = $"INSERT INTO [SOLRETOREmailRobotDbVersion] ([VersionNumber], [Date]) VALUES ({versionNumber}, GETDATE())";

            ExecuteNonQuery(query);
        }

        /// <summary>
        /// Veritabanına INSERT, UPDATE, DELETE gibi sorguları çalıştırmamızı sağlar.
        /// </summary>
        public int ExecuteNonQuery(string query)
        {
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
            if (query == null) throw new ArgumentNullException(nameof(query));

            using (var cmd = new SqlCommand(query, _connection))
            {
                if (_transaction != null)
                {
                    cmd.Transaction = _transaction;
                }

                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Veritabnına SELECT COUNT gibi sonucun tek değer olarak döndürüleceği sorguları çalıştırmamızı sağlar.
        /// </summary>
        public object ExecuteScalar(string query)
        {
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
            if (query == null) throw new ArgumentNullException(nameof(query));

            using (var cmd = new SqlCommand(query, _connection))
            {
                if (_transaction != null)
                {
                    cmd.Transaction = _transaction;
                }

                return cmd.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the connection is released. A second Dispose does nothing, and every public method
        /// throws ObjectDisposedException afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed) return;

            if (disposing)
            {
                _connection.Dispose();
            }

            _isDisposed = true;
        }
    }
}
