/*
 * Creates the version table and the base e-mail table when either is missing and leaves existing
 * tables untouched, so it can run on every Migrate. Its VersionNumber of 0 is never recorded. The
 * ReplyTo, ModuleInfo and ReferenceInfo columns are added later by V1.
 */
using System;

namespace SOLRETOR.Mail.Migrations
{
    internal class InitialMigration : IDbMigration
    {

        public int VersionNumber => 0;

        public void Execute(DbMigrator migrator)
        {
            // 1. Créer une table pour mettre le numéro de la version de la base de données.
            CreateVersionTable(migrator);

            // 2. Créer une table pour des emails.
            CreateEmailTable(migrator);
        }

        /// <summary>
        /// TABLE_SCHEMA = '{schema}' AND TABLE_NAME = '{tableName}' şeklinde bir cümle ile bilgi bankası tablosu üzerinden arama yapıyoruz.
        /// </summary>
        private bool IsTableExists(DbMigrator migrator, string tableName, string schema = "dbo")
        {
            if (tableName == null) throw new ArgumentNullException(nameof(tableName));
            if (schema == null) throw new ArgumentNullException(nameof(schema));

            // ExecuteScalar yields the first column of the first matching row, or null when there
            // is none, so any row means the table exists. Single quotes are doubled because both
            // names are spliced straight into the SQL text.
            string query = $@"SELECT *
FROM INFORMATION_SCHEMA.TABLES
WHERE TABLE_SCHEMA = '{schema.Replace("'", "''")}'
AND  TABLE_NAME = '{tableName.Replace("'", "''")}'";
            return migrator.ExecuteScalar(query) != null;
        }

        private void CreateVersionTable(DbMigrator migrator)
        {
            // The check uses the name in Constants.TABLE_NAME_VERSION while the CREATE statement
            // names the table directly, so the two must stay identical.
            if (IsTableExists(migrator, Constants.TABLE_NAME_VERSION)) return;

            string query = @"CREATE TABLE [SOLRETOREmailRobotDbVersion]
(
    [VersionNumber] int PRIMARY KEY NOT NULL,
    [Date] datetime NOT NULL
)";

            migrator.ExecuteNonQuery(query);
        }

        private void CreateEmailTable(DbMigrator migrator)
        {
            if (IsTableExists(migrator, Constants.TABLE_NAME_EMAIL)) return;

            // Id is an identity column starting at 1, which matches FindById refusing ids below 1.
            string query = @"CREATE TABLE [SOLRETOREmailRobot]
(
    [Id] int NOT NULL IDENTITY(1,1) PRIMARY KEY,
    [Module] int NOT NULL,
    [ReferenceId] int NOT NULL,
    [SMTPHost] nvarchar(50) NOT NULL,
    [SMTPPort] int NOT NULL,
    [From] nvarchar(50) NOT NULL,
    [Password] nvarchar(50) NOT NULL,
    [EnableSSL] bit NOT NULL,
    [To] nvarchar(50) NOT NULL,
    [Subject] nvarchar(300) NOT NULL,
    [Body] nvarchar(MAX) NOT NULL,
    [Status] int NOT NULL,
    [Message] nvarchar(500),
    [SentDate] datetime,
    [CreatedBy] int NOT NULL,
    [CreatedDate] datetime NOT NULL,
    [ModifiedBy] int,
    [ModifiedDate] datetime
)";

            migrator.ExecuteNonQuery(query);
        }
    }
}
