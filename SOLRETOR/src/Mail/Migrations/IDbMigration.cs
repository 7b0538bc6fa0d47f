namespace SOLRETOR.Mail.Migrations
{
    /// <summary>
    /// Veritabanı sürüm geçişi.
    /// </summary>
    internal interface IDbMigration
    {
        /// <summary>
        /// Geçişin getirdiği sürüm numarası.
        /// </summary>
        int VersionNumber { get; }

        /// <summary>
        /// Geçişi verilen migrator üzerinden çalıştırır.
        /// </summary>
        void Execute(DbMigrator migrator);
    }
}
