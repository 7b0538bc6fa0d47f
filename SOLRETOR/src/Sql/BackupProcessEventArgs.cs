/*
 * Carries one progress report from Backup, with Message describing the step. During the backup,
 * Count is the ordinal of the server message; during file copies, it is a whole percent from 0 to
 * 100. The class does not derive from EventArgs. Negative counts and null messages are rejected.
 */
using System;

namespace SOLRETOR.Sql
{
    /// <summary>
    /// Yedek her ilerlediğinde, bu olay meydana gelir.
    /// </summary>
    public class BackupProcessEventArgs
    {
        /// <summary>
        /// Yedeğin ne kadarının bittiğini bildirir.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Yapılan işlem.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Belirtilen İşlemi Bitme Miktarı ve Yapılan İşlem sınıfını kullanarak, BackupProcessEventArgs sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="count">İşlemin ne kadarının bittiğini bildirir.</param>
        /// <param name="message">Yapılan işlem.</param>
        public BackupProcessEventArgs(int count, string message)
        {
            if (count < 0) throw new ArgumentOutOfRangeException("count");
            if (message == null) throw new ArgumentNullException("message");

            Count = count;
            Message = message;
        }
    }
}
