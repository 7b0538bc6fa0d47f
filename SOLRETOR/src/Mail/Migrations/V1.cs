/*
 * Adds the three columns the base table lacks: an optional ReplyTo address and two required info
 * columns.
 */
namespace SOLRETOR.Mail.Migrations
{
    internal class V1 : IDbMigration
    {
        public int VersionNumber => 1;

        /// <summary>
        /// These ALTER statements have no existence checks, so running them twice fails. DbMigrator
        /// runs them only while the stored version is below 1.
        /// </summary>
        public void Execute(DbMigrator migrator)
        {
            AddReplyToColumnToEmailTable(migrator);
            AddModuleInfoColumnToEmailTable(migrator);
            AddReferenceInfoColumnToEmailTable(migrator);
        }

        private void AddReplyToColumnToEmailTable(DbMigrator migrator)
        {
            string query = @"ALTER TABLE [SOLRETOREmailRobot]
ADD [ReplyTo] nvarchar(50) NULL";

            migrator.ExecuteNonQuery(query);
        }

        private void AddModuleInfoColumnToEmailTable(DbMigrator migrator)
        {
            // Existing rows receive an empty string, since the column is NOT NULL.
            string query = @"ALTER TABLE [SOLRETOREmailRobot]
ADD [ModuleInfo] nvarchar(150) NOT NULL DEFAULT '' WITH VALUES";

            migrator.ExecuteNonQuery(query);
        }

        private void AddReferenceInfoColumnToEmailTable(DbMigrator migrator)
        {
            string query = @"ALTER TABLE [SOLRETOREmailRobot]
ADD [ReferenceInfo] nvarchar(150) NOT NULL DEFAULT '' WITH VALUES";

            migrator.ExecuteNonQuery(query);
        }
    }
}
