/*
 * Stores outgoing e-mails as rows in an SQL Server table and sends them over SMTP one record at a
 * time. The constructor first brings the table schema up to date through DbMigrator, so every
 * later query can rely on the ReplyTo, ModuleInfo and ReferenceInfo columns. Insert validates a
 * row and queues it. SelectToSend picks queued or retry rows that fit the monthly and daily
 * quotas, SendEmail delivers one row by id, and Update records the outcome afterwards. Every
 * method opens and closes its own connection; the only shared state is the connection string and
 * the two limits fixed at construction.
 */
using SOLRETOR.Logging;
using SOLRETOR.Mail.Migrations;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Mail;

namespace SOLRETOR.Mail
{
    public class EmailRobotService : IEmailRobotService
    {
        /// <summary>
        /// SMTP port alanı için en küçük geçerli değer.
        /// </summary>
        public const int SMTP_PORT_MIN = 1;

        /// <summary>
        /// SMTP port alanı için en büyük geçerli değer.
        /// </summary>
        public const int SMTP_PORT_MAX = ushort.MaxValue;

        /// <summary>
        /// Used for every connection, including the separate one the migrator opens in the
        /// constructor.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Cap on sent e-mails across the whole table for the current calendar month. It is
        /// formatted into SELECT_TO_SEND as its first placeholder, and zero means SelectToSend
        /// never returns a row.
        /// </summary>
        private int _monthlySendLimit;

        /// <summary>
        /// Cap on e-mails sent today from one sender address. It is compared per sender as the
        /// query's second placeholder.
        /// </summary>
        private int _dailySendLimit;

        /// <summary>
        /// E-posta gönderimlerin zaman aşımı süresi milisaniye cinsindendir.
        /// Varsayılan değer olarak 100bin verilmiştir.
        /// </summary>
        public int EmailSendTimeout { get; set; } = 100000;


        /// <summary>
        /// Negative limits are rejected and zero is accepted. The migration runs on every
        /// construction, so creating the service needs rights to create and alter tables, and it
        /// fails right here if the database cannot be reached.
        /// </summary>
        public EmailRobotService(string connectionString, int monthlySendLimit, int dailySendLimit)
        {
            if (connectionString == null) throw new ArgumentNullException(nameof(connectionString));

            if (monthlySendLimit < 0) throw new ArgumentOutOfRangeException(nameof(monthlySendLimit));
            if (dailySendLimit < 0) throw new ArgumentOutOfRangeException(nameof(dailySendLimit));

            _connectionString = connectionString;
            _monthlySendLimit = monthlySendLimit;
            _dailySendLimit = dailySendLimit;

            using (var dbMigrator = new DbMigrator(connectionString))
            {
                dbMigrator.Migrate();
            }
        }

        /// <summary>
        /// Reads one row by column name, so the result set must contain every column of the table;
        /// this is why the callers select all columns. Nullable columns are checked for DBNull
        /// first. The address columns are parsed into MailAddress, which throws FormatException for
        /// a stored address it cannot parse, and that fails the whole read.
        /// </summary>
        private EmailViewModel ConvertToModel(SqlDataReader reader)
        {
            return new EmailViewModel
            {
                Id = (int)reader["Id"],
                Module = (int)reader["Module"],
                ModuleInfo = (string)reader["ModuleInfo"],
                ReferenceId = (int)reader["ReferenceId"],
                ReferenceInfo = (string)reader["ReferenceInfo"],
                SMTPHost = (string)reader["SMTPHost"],
                SMTPPort = (int)reader["SMTPPort"],
                From = new MailAddress((string)reader["From"]),
                Password = (string)reader["Password"],
                EnableSSL = (bool)reader["EnableSSL"],
                ReplyTo = reader["ReplyTo"] is DBNull ? null : new MailAddress((string)reader["ReplyTo"]),
                To = new MailAddress((string)reader["To"]),
                Subject = (string)reader["Subject"],
                Body = (string)reader["Body"],
                Status = (int)reader["Status"],
                Message = reader["Message"] is DBNull ? null : (string)reader["Message"],
                SentDate = reader["SentDate"] is DBNull ? (DateTime?)null : (DateTime)reader["SentDate"],
                CreatedBy = (int)reader["CreatedBy"],
                CreatedDate = (DateTime)reader["CreatedDate"],
                ModifiedBy = reader["ModifiedBy"] is DBNull ? (int?)null : (int)reader["ModifiedBy"],
                ModifiedDate = reader["ModifiedDate"] is DBNull ? (DateTime?)null : (DateTime)reader["ModifiedDate"]
            };
        }

        /// <summary>
        /// Gönderilmesi gereken kayıtları verilen 
        /// günlük ve aylık anlık aşım sınırlarına göre uygun ölçüde seçer ve döndürür.
        /// </summary>
        public List<EmailViewModel> SelectToSend()
        {
            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    // The limits are ints and are formatted straight into the query text as {0}
                    // and {1}. Example: with a monthly limit of 100 and 95 e-mails already sent
                    // this month, only rows numbered below 5 remain, which are the four oldest
                    // pending e-mails. The daily limit then trims these further per sender.
                    cmd.CommandText = string.Format(EmailServiceQueries.SELECT_TO_SEND, _monthlySendLimit, _dailySendLimit);

                    using (var reader = cmd.ExecuteReader())
                    {
                        List<EmailViewModel> emails = new List<EmailViewModel>();

                        while (reader.Read())
                        {
                            emails.Add(ConvertToModel(reader));
                        }

                        return emails;
                    }
                }
            }
        }

        /// <summary>
        /// Verilen ID değerine sahip e-posta kaydını döndürür.
        /// </summary>
        public EmailViewModel FindById(int id)
        {
            // Identity values start at 1, so zero or a negative id is refused before the database
            // is touched. A positive id with no matching row yields null.
            if (id <= 0) throw new ArgumentOutOfRangeException(nameof(id));

            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    cmd.CommandText = EmailServiceQueries.FIND_BY_ID;

                    cmd.Parameters.AddWithValue("@Id", id);

                    using (var reader = cmd.ExecuteReader())
                    {
                        return reader.Read() ? ConvertToModel(reader) : null;
                    }
                }
            }
        }

        public List<EmailViewModel> FindByModuleAndRef(int module, int reference)
        {
            // Only the reference must be positive. Any module value is accepted, including zero or
            // a negative number.
            if (reference <= 0) throw new ArgumentOutOfRangeException(nameof(reference));

            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    // Selects every column because ConvertToModel reads them all by name. The rows
                    // come back in no guaranteed order.
                    cmd.CommandText = "SELECT * FROM SOLRETOREmailRobot WHERE [Module] = @Module AND [ReferenceId] = @Reference";

                    cmd.Parameters.AddWithValue("@Module", module);
                    cmd.Parameters.AddWithValue("@Reference", reference);

                    using (var reader = cmd.ExecuteReader())
                    {
                        var listData = new List<EmailViewModel>();

                        while (reader.Read())
                        {
                            var item = ConvertToModel(reader);
                            listData.Add(item);
                        }

                        return listData;
                    }
                }
            }
        }

        public List<EmailViewModel> Select(SelectOptions options)
        {
            // A null options object means no filter at all, so every row in the table is returned.
            if (options == null) options = new SelectOptions();

            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                // GenerateCommand returns a command with no connection. One is attached here, and
                // the command is disposed with this using block.
                using (var cmd = options.GenerateCommand())
                {
                    cmd.Connection = conn;

                    using (var reader = cmd.ExecuteReader())
                    {
                        var listData = new List<EmailViewModel>();

                        while (reader.Read())
                        {
                            var item = ConvertToModel(reader);
                            listData.Add(item);
                        }

                        return listData;
                    }
                }
            }
        }

        /// <summary>
        /// Verilen seçeneklere uyan toplam kayıt sayısını döndürür.
        /// </summary>
        public int Count(SelectOptions options)
        {
            if (options == null) options = new SelectOptions();

            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                using (var cmd = options.GenerateCommand())
                {
                    cmd.Connection = conn;

                    // Wraps the filtered query as a derived table, so the count honours the same
                    // conditions and parameters. The generated text therefore has to stay valid
                    // inside a derived table.
                    cmd.CommandText = "SELECT COUNT(1) AS C FROM (" + cmd.CommandText + ") T";

                    // COUNT yields an int in SQL Server, so the direct cast holds.
                    return (int)cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Verilen modeli veri tabanına ekler.
        /// Ekleme sonrası ID değeri modele yazılır.
        /// </summary>
        public int Insert(EmailViewModel model)
        {
            // Validation runs before any connection is opened, so an invalid model costs no
            // database round trip and all of its problems are reported in one exception.
            if (model == null) throw new ArgumentNullException(nameof(model));

            // Modeli doğrula
            Validate(model);

            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    cmd.CommandText = EmailServiceQueries.INSERT;

                    cmd.Parameters.AddWithValue("@Module", model.Module);
                    // The info columns are NOT NULL with an empty default, so null becomes an
                    // empty string here. Subject and Body are NOT NULL as well and get fallbacks
                    // below.
                    cmd.Parameters.AddWithValue("@ModuleInfo", model.ModuleInfo ?? string.Empty);
                    cmd.Parameters.AddWithValue("@ReferenceId", model.ReferenceId);
                    cmd.Parameters.AddWithValue("@ReferenceInfo", model.ReferenceInfo ?? string.Empty);
                    cmd.Parameters.AddWithValue("@SMTPHost", model.SMTPHost);
                    cmd.Parameters.AddWithValue("@SMTPPort", model.SMTPPort);
                    // Validate has already ensured that From and To are not null. Only their bare
                    // address strings are stored, without any display name.
                    cmd.Parameters.AddWithValue("@From", model.From.Address);
                    cmd.Parameters.AddWithValue("@Password", model.Password);
                    cmd.Parameters.AddWithValue("@EnableSSL", model.EnableSSL);
                    // ReplyTo is the one optional address. A missing value is sent as DBNull, so
                    // the column stays NULL.
                    cmd.Parameters.AddWithValue("@ReplyTo", model.ReplyTo?.Address ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@To", model.To.Address);
                    cmd.Parameters.AddWithValue("@Subject", model.Subject ?? "Başlıksız");
                    cmd.Parameters.AddWithValue("@Body", model.Body ?? string.Empty);
                    cmd.Parameters.AddWithValue("@Status", model.Status);
                    cmd.Parameters.AddWithValue("@CreatedBy", model.CreatedBy);
                    // CreatedDate takes this process's local clock at insert time and ignores any
                    // value set on the model. SELECT_TO_SEND orders pending rows by this value.
                    cmd.Parameters.AddWithValue("@CreatedDate", DateTime.Now);

                    // The batch ends with SELECT SCOPE_IDENTITY(), which SQL Server returns as a
                    // decimal. That is why the value is cast twice before it is stored on the
                    // model and returned.
                    model.Id = (int)(decimal)cmd.ExecuteScalar();

                    return model.Id;
                }
            }
        }

        /// <summary>
        /// Verilen modeli doğrular.
        /// </summary>
        private void Validate(EmailViewModel model)
        {
            // Collects every failed rule before throwing, so one EmailServiceException lists all
            // the problems, each on its own line after the heading. The length limits mirror the
            // column widths: for example, a ModuleInfo of 151 characters fails and one of 150
            // passes.
            List<string> errorFields = new List<string>();

            if (model.SMTPHost == null) errorFields.Add("SMTP sunucu alanı gereklidir");
            // Example: a port of 0 and a port of 70000 both fail, while 587 passes.
            if (model.SMTPPort < SMTP_PORT_MIN || model.SMTPPort > SMTP_PORT_MAX) errorFields.Add($"SMTP port alanı {SMTP_PORT_MIN}-{SMTP_PORT_MAX} aralığında olmalıdır");

            if (model.From == null) errorFields.Add("Gönderen e-posta adresi alanı gereklidir");
            if (model.Password == null) errorFields.Add("Gönderen e-posta parolası alanı gereklidir");

            if (model.To == null) errorFields.Add("Gönderilen e-posta adresi alanı gereklidir");

            if (model.ModuleInfo != null && model.ModuleInfo.Length > 150) errorFields.Add($"{nameof(model.ModuleInfo)} alanı 150 karakterden fazla olamaz");
            if (model.ReferenceInfo != null && model.ReferenceInfo.Length > 150) errorFields.Add($"{nameof(model.ReferenceInfo)} alanı 150 karakterden fazla olamaz");

            if (model.SMTPHost != null && model.SMTPHost.Length > 50) errorFields.Add($"{nameof(model.SMTPHost)} alanı 50 karakterden fazla olamaz");
            if (model.Password != null && model.Password.Length > 50) errorFields.Add($"{nameof(model.Password)} alanı 50 karakterden fazla olamaz");

            if (model.Subject != null && model.Subject.Length > 300) errorFields.Add($"{nameof(model.Subject)} alanı 300 karakterden fazla olamaz");
            if (model.Message != null && model.Message.Length > 500) errorFields.Add($"{nameof(model.Message)} alanı 500 karakterden fazla olamaz");

            if (errorFields.Count > 0)
            {
                throw new EmailServiceException($"Hatalı alanlar bulunmaktadır:{string.Join(string.Empty, errorFields.Select(x => Environment.NewLine + " - " + x))}");
            }
        }

        /// <summary>
        /// Verilen ID değerine sahip e-posta gönderim sonucunu günceller.
        /// Kaydı güncelleyen çalışanın ID değeri belirtilmelidir.
        /// </summary>
        /// <param name="id">Güncellenecek e-posta ID değerini alır.</param>
        /// <param name="status">Güncellenecek e-posta durum değerini alır.</param>
        /// <param name="message">Gönderim esnasında emailden dönen mesajı alır.</param>
        /// <param name="modifiedBy">Güncelleyen çalışan ID değerini alır.</param>
        public int Update(int id, int status, string message, int? modifiedBy)
        {
            // Returns the number of rows changed, so 0 means no row had that id; nothing is thrown
            // in that case. SentDate and ModifiedDate are both set to now for every status,
            // failures included.
            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = conn;

                    cmd.CommandText = EmailServiceQueries.UPDATE;

                    cmd.Parameters.AddWithValue("@Status", status);
                    cmd.Parameters.AddWithValue("@Message", message ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@SentDate", DateTime.Now);
                    // A null modifier is stored as NULL and leaves ModifiedBy empty.
                    cmd.Parameters.AddWithValue("@ModifiedBy", modifiedBy.HasValue ? modifiedBy.Value : (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@ModifiedDate", DateTime.Now);
                    cmd.Parameters.AddWithValue("@Id", id);

                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Verilen ID değerine sahip modeli getirir
        /// ve SMTP ayarlarını kullanarak e-posta gönderir.
        /// </summary>
        public void SendEmail(int id)
        {
            // FindById rejects ids of zero or below with ArgumentOutOfRangeException before this
            // null check is reached.
            EmailViewModel model = FindById(id);

            if (model == null) throw new EmailServiceException("Verilen referans değerine ait bir kayıt bulunamadı. Id: " + id);

            // The server, port and account come from the stored row, so each e-mail can use its
            // own server. The sender address also serves as the login name.
            using (var client = new SmtpClient(model.SMTPHost, model.SMTPPort))
            {
                client.Credentials = new NetworkCredential(model.From.Address, model.Password);
                client.EnableSsl = model.EnableSSL;
                client.Timeout = EmailSendTimeout;

                // E-posta mesajını oluştur
                using (var message = new MailMessage(model.From, model.To))
                {
                    message.Subject = model.Subject;
                    message.Body = model.Body;
                    // Bodies are always sent as HTML.
                    message.IsBodyHtml = true;

                    if(model.ReplyTo != null)
                    {
                        message.ReplyToList.Add(model.ReplyTo);
                    }

                    // Send blocks for up to EmailSendTimeout and throws on failure. The row's
                    // status is left unchanged here; Update is the separate step that records the
                    // outcome.
                    client.Send(message);
                }
            }
        }

    }
}
