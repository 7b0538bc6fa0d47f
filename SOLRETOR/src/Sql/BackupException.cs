/*
 * Carries the SQL errors that made a backup fail. Backup builds it from the first info message
 * containing an error above severity 10 and throws it after the command returns.
 */
using System;
using System.Data.SqlClient;

namespace SOLRETOR.Sql
{
    /// <summary>
    /// Yedekleme ile ilgili oluşan hataları ifade eder.
    /// </summary>
    public class BackupException : Exception
    {
        /// <summary>
        /// SQL hatası.
        /// </summary>
        public SqlErrorCollection Errors { get; private set; }


        /// <summary>
        /// Belirtilen ileti, kaynak ve SQL hata koleksiyonunu kullanarak BackupException sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="message">İstisnayı açıklayan ileti.</param>
        /// <param name="source">Hatanın nedenini içeren nesnenin ya da uygulamanın adı.</param>
        /// <param name="errors">SQL hata koleksiyonu.</param>
        public BackupException(string message, string source, SqlErrorCollection errors) : base(message)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (errors == null) throw new ArgumentNullException("errors");

            // Source comes from the info message's source rather than from where the exception is
            // thrown. Null values for source and errors are rejected above.
            Source = source;
            Errors = errors;
        }
    }
}
