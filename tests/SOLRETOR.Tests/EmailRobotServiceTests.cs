/*
 * Checks EmailRobotService against the database served by the SqlServerStandIn fixture. xUnit
 * shares one fixture instance across all tests of this class, so rows written by one test stay for
 * the others. Each test builds its own service from the fixture's connection string, and the
 * constructor also prepares the tables, including a version table. The tests then check that
 * Insert stores a model and that FindById, FindByModuleAndRef, Select, Count and Update read it
 * back or change it. Validation failures surface as EmailServiceException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using SOLRETOR.Mail;
using Xunit;

namespace SOLRETOR.Tests
{
    public class EmailRobotServiceTests : IClassFixture<SqlServerStandIn>
    {
        private readonly SqlServerStandIn _sql;

        public EmailRobotServiceTests(SqlServerStandIn sql)
        {
            _sql = sql;
        }

        /// <summary>
        /// Builds a valid model in which only sender, module, reference and status vary. The
        /// 5000-character body and the non-ASCII subject check that long and non-ASCII text come
        /// back unchanged.
        /// </summary>
        private static EmailViewModel Email(string from = "robot@example.com", int module = 1, int reference = 7, int status = 0)
        {
            return new EmailViewModel
            {
                Module = module,
                ModuleInfo = "Rapor",
                ReferenceId = reference,
                SMTPHost = "127.0.0.1",
                SMTPPort = 2525,
                From = new MailAddress(from),
                Password = "parola",
                EnableSSL = false,
                ReplyTo = new MailAddress("cevap@example.com"),
                To = new MailAddress("alici@example.com"),
                Subject = "Konu: çalışma",
                Body = "<b>Merhaba</b> " + new string('x', 5000),
                Status = status,
                CreatedBy = 3
            };
        }

        /// <summary>
        /// Opens a fresh connection for each query and returns the first column of every row as a
        /// string, so the version table and column lists can be compared as text.
        /// </summary>
        private List<string> Scalars(string sql)
        {
            using (var connection = new SqlConnection(_sql.ConnectionString()))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    var values = new List<string>();
                    while (reader.Read()) values.Add(Convert.ToString(reader[0]));
                    return values;
                }
            }
        }

        [Fact]
        public void TheQueueStoresAndFindsEmails()
        {
            var service = new EmailRobotService(_sql.ConnectionString(), 100, 100);
            // Constructing the service leaves exactly one version row, holding 1.
            Assert.Equal(new[] { "1" }, Scalars("SELECT [VersionNumber] FROM [SOLRETOREmailRobotDbVersion]"));

            EmailViewModel model = Email(module: 42, reference: 9);
            int id = service.Insert(model);
            // Insert writes the new id back into the model as well as returning it.
            Assert.Equal(id, model.Id);

            EmailViewModel found = service.FindById(id);
            Assert.Equal(42, found.Module);
            Assert.Equal("Rapor", found.ModuleInfo);
            // ReferenceInfo is never set on the model but is read back as an empty string, not
            // null.
            Assert.Equal("", found.ReferenceInfo);
            Assert.Equal("robot@example.com", found.From.Address);
            Assert.Equal("cevap@example.com", found.ReplyTo.Address);
            Assert.Equal(model.Body, found.Body);
            Assert.Equal("Konu: çalışma", found.Subject);
            Assert.False(found.EnableSSL);
            Assert.Null(found.SentDate);
            // CreatedDate is compared with local DateTime.Now, so it is expected in local time.
            Assert.True((DateTime.Now - found.CreatedDate).TotalMinutes < 1);
            // An unknown id gives null rather than an exception, unlike SendEmail.
            Assert.Null(service.FindById(int.MaxValue));

            Assert.Equal(new[] { id }, service.FindByModuleAndRef(42, 9).Select(x => x.Id));
            // Update returns the number of rows it changed, 1 here, and also stamps SentDate for a
            // success.
            Assert.Equal(1, service.Update(id, EmailStatus.SUCCESS, "gönderildi", 5));
            found = service.FindById(id);
            Assert.Equal(EmailStatus.SUCCESS, found.Status);
            Assert.Equal("gönderildi", found.Message);
            Assert.Equal(5, found.ModifiedBy);
            Assert.NotNull(found.SentDate);
        }

        [Fact]
        public void SelectAndCountApplyEachFilter()
        {
            var service = new EmailRobotService(_sql.ConnectionString(), 100, 100);
            service.Insert(Email("a@example.com", module: 500));
            service.Insert(Email("a@example.com", module: 500, status: 2));
            service.Insert(Email("b@example.com", module: 500, status: 2));
            service.Insert(Email("b@example.com", module: 501));
            DateTime now = DateTime.Now;

            // For every filter this checks that Count and Select agree before returning the count.
            Func<SelectOptions, int> count = options =>
            {
                Assert.Equal(service.Count(options), service.Select(options).Count);
                return service.Count(options);
            };
            // Module 500 is used only here, so the counts ignore rows from the other tests. Of its
            // three rows, a@ sent two and one has status 2.
            Assert.Equal(3, count(new SelectOptions { Module = 500 }));
            Assert.Equal(2, count(new SelectOptions { Module = 500, FromMailAddress = new MailAddress("a@example.com") }));
            Assert.Equal(1, count(new SelectOptions { Module = 500, FromMailAddress = new MailAddress("b@example.com"), Status = 2 }));
            Assert.Equal(3, count(new SelectOptions { Module = 500, Year = now.Year, Month = now.Month }));
            Assert.Equal(0, count(new SelectOptions { Module = 500, Year = now.Year - 1 }));
            // All rows were created just now, so next month's number matches none of them, even
            // when it falls in January and Year is left open.
            Assert.Equal(0, count(new SelectOptions { Module = 500, Month = now.AddMonths(1).Month }));
            Assert.Equal(3, count(new SelectOptions { Module = 500, FromDate = now.AddMinutes(-5), ToDate = now.AddMinutes(5) }));
            Assert.Equal(0, count(new SelectOptions { Module = 500, FromDate = now.AddMinutes(5) }));
            Assert.Equal(0, count(new SelectOptions { Module = 500, ToDate = now.AddMinutes(-5) }));
            // A null filter counts every row in the shared database, so at least the four inserted
            // above.
            Assert.True(service.Count(null) >= 4);
        }

        [Fact]
        public void ASecondConstructionChangesNothing()
        {
            new EmailRobotService(_sql.ConnectionString(), 100, 100);
            new EmailRobotService(_sql.ConnectionString(), 100, 100);
            Assert.Equal(new[] { "1" }, Scalars("SELECT [VersionNumber] FROM [SOLRETOREmailRobotDbVersion]"));
            // The column list of the email table must still contain ReplyTo after the second
            // construction.
            Assert.Contains("ReplyTo", Scalars("SELECT name FROM pragma_table_info('SOLRETOREmailRobot')"));
        }

        [Fact]
        public void InsertRefusesAnInvalidModelNamingTheFields()
        {
            var service = new EmailRobotService(_sql.ConnectionString(), 100, 100);
            EmailViewModel model = Email();
            model.SMTPHost = null;
            model.SMTPPort = 0;
            model.Subject = new string('s', 301);

            // The message names every failing field at once rather than only the first. Password,
            // which is valid here, must not be mentioned.
            var e = Assert.Throws<EmailServiceException>(() => service.Insert(model));
            Assert.Contains("SMTP sunucu alanı gereklidir", e.Message);
            Assert.Contains("SMTP port alanı 1-65535 aralığında olmalıdır", e.Message);
            Assert.Contains("Subject alanı 300 karakterden fazla olamaz", e.Message);
            Assert.DoesNotContain("Password", e.Message);
        }
    }
}
