/*
 * Backs up a SQL Server database to one file with BACKUP DATABASE, then copies that file to every
 * further path, reporting progress through Process. During the backup, each informational message
 * from the server raises Process with a running count. SQL errors that arrive as messages are kept
 * and thrown once the command returns. During each copy, Process reports the share of the file
 * copied as a whole percent. Start runs everything synchronously on the caller's thread and can be
 * called again after it finishes or fails.
 */
using System;
using System.Data.SqlClient;
using System.IO;

namespace SOLRETOR.Sql
{
    /// <summary>
    /// Veritabanını yedekler.
    /// </summary>
    public class Backup
    {
        /// Veritabanı bağlantı dizesi.
        private string _connectionString;

        /// Yedeği alınacak veritabanı
        private string _database;

        /// Dosya yolları.
        private string[] _paths;

        /// Yedekleme başladı mı?
        private bool _started;

        /// Veritabanı bağlantı zaman aşımı.
        private int _timeout;

        /// <summary>
        /// Ordinal of the next backup message passed to Process, reset to 1 by each Start. It
        /// counts messages; it is not a parsed percentage.
        /// </summary>
        private int _count;

        /// İlk SQL hatası; SqlClient, InfoMessage olayında fırlatılan hatayı yuttuğu için komut bitince fırlatılır.
        private BackupException _error;

        /// <summary>
        /// Yedek her ilerlediğinde, bu olay meydana gelir.
        /// </summary>
        public event BackupProcessEventHandler Process;


        /// <summary>
        /// Veritabanı bağlantı zaman aşımını alır veya ayarlar.
        /// </summary>
        public int Timeout
        {
            get { return _timeout; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException("value");
                _timeout = value;
            }
        }


        /// <summary>
        /// Yedeği alınacak veritabanının belirttiler bağlantı dizesi, veritabanı ve yedek alınacak dosya yollarını kullanarak Backup örneği oluşturur.
        /// </summary>
        /// <param name="connectionString">Yedeği alınacak veritabanına ait bağlantı dizesi.</param>
        /// <param name="database">Yedeği alınacak veritabanı.</param>
        /// <param name="paths">Yedeğin alınacağı dosya yolları.</param>
        public Backup(string connectionString, string database, string[] paths)
        {
            if (connectionString == null) throw new ArgumentNullException("connectionString");
            if (database == null) throw new ArgumentNullException("database");
            if (paths == null) throw new ArgumentNullException("paths");
            if (paths.Length == 0) throw new ArgumentOutOfRangeException("paths");

            _connectionString = connectionString;
            _database = database;
            _paths = paths;

            _started = false;
            _timeout = 60;
        }


        /// <summary>
        /// Yedeklemeyi başlatır.
        /// </summary>
        public void Start()
        {
            if (_started) throw new InvalidOperationException("Backing up is already started.");

            _started = true;
            _count = 1;
            _error = null;

            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                {
                    connection.InfoMessage += Connection_InfoMessage;
                    // With this set, SQL errors of severity up to 16 raise InfoMessage instead of
                    // throwing from ExecuteNonQuery. That is why the handler collects them in
                    // _error.
                    connection.FireInfoMessageEventOnUserErrors = true;

                    connection.Open();
                    using (SqlCommand command = new SqlCommand())
                    {
                        command.Connection = connection;
                        // CommandTimeout is in seconds, 60 by default, and a longer backup is
                        // cancelled by the client. A value of 0 places no limit.
                        command.CommandTimeout = _timeout;
                        // STATS = 1 makes the server report every percent of progress. Each report
                        // arrives as an info message and so becomes a Process call.
                        command.CommandText = "BACKUP DATABASE @database TO DISK = @path WITH STATS = 1";
                        command.Parameters.AddWithValue("@database", _database);
                        // Only the first path is written by the server; the others are filled by
                        // file copies. paths[0] must therefore be readable by this process as
                        // well.
                        command.Parameters.AddWithValue("@path", _paths[0]);
                        command.ExecuteNonQuery();
                        // Copies run only when the backup reported no error.
                        if (_error != null) throw _error;

                        for (int i = 1; i < _paths.Length; i++)
                        {
                            FileCopyWithProgres(_paths[0], _paths[i]);
                        }
                    }
                }
            }
            finally
            {
                // Hata ile bitse de yedekleme yeniden başlatılabilir.
                _started = false;
            }
        }

        /// <summary>
        /// Dosyaları kopyalar.
        /// </summary>
        /// <param name="path">Kopyalanacak dosya yolu.</param>
        /// <param name="destination">Kopyalanacak dosya yolu buraya kopyalanır.</param>
        private void FileCopyWithProgres(string path, string destination)
        {
            /// Gönderilen veri toplamı.
            long dataSend = 0;

            /// Kopyalanacak dosyanın boyutu.
            long length = new FileInfo(path).Length;

            /// Gönderilen veri tamponu.
            byte[] buffer = new byte[65536]; // 64 KB

            using (FileStream pathStream = File.OpenRead(path))
            using (FileStream destinationStream = File.Create(destination))
                while (pathStream.CanRead)
                {
                    /// Datadan okunan veri.
                    int readSize = pathStream.Read(buffer, 0, buffer.Length);
                    // Stops at end of file before the percentage is computed, so an empty source
                    // never divides by zero.
                    if (readSize == 0) break;

                    destinationStream.Write(buffer, 0, readSize);
                    dataSend += readSize;

                    /// Gönderilen verinin yüzdesi.
                    int process = (int)(dataSend * 100 / length);

                    // Example for a 204800-byte file: after each 64 KB read the percent is 32, 64
                    // and 96, then 100 after the last 8192 bytes.
                    OnProcess(process, "Kopyalanıyor.");
                }
        }

        /// <summary>
        /// Yedek her gerçekleştiğinde bu olay meydana gelir.
        /// </summary>
        /// <param name="sender">Gönderen.</param>
        /// <param name="e">Yedekleme ile ilgili veri.</param>
        private void Connection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            foreach (SqlError error in e.Errors)
            {
                // Class is the error severity. Classes 10 and below are informational, so anything
                // above marks a failed backup step.
                if (error.Class > 10)
                {
                    // Only the first error is kept, and returning here skips the progress report
                    // for that message.
                    _error = _error ?? new BackupException(e.Message, e.Source, e.Errors);
                    return;
                }
            }
            // Each informational message advances the count by one, so the first report carries 1.
            OnProcess(_count++, e.Message);
        }


        /// <summary>
        /// Yedek her ilerlediğinde, bu olay meydana gelir.
        /// </summary>
        /// <param name="count">Yedeğin ne kadarının bittiğini bildirir.</param>
        /// <param name="message">Yapılan işlem.</param>
        protected virtual void OnProcess(int count, string message)
        {
            if (count < 0) throw new ArgumentOutOfRangeException("count");
            if (message == null) throw new ArgumentNullException("message");

            if (Process != null)
                Process(this, new BackupProcessEventArgs(count, message));
        }
    }
}
