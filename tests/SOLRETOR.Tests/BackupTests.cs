/*
 * Runs Backup against the shared SqlServerStandIn fixture and checks the progress events, the
 * files written to every path, and the failure on an unknown database. Each backup file is then
 * opened as a SQLite database to prove that the inserted row reached every copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using SOLRETOR.Mail;
using SOLRETOR.Sql;
using Xunit;

namespace SOLRETOR.Tests
{
    public class BackupTests : IClassFixture<SqlServerStandIn>
    {
        private readonly SqlServerStandIn _sql;

        public BackupTests(SqlServerStandIn sql)
        {
            _sql = sql;
        }

        [Fact]
        public void BacksUpTheDatabaseAndCopiesItToEachFurtherPath()
        {
            // One mail row is inserted first, so each backup must contain its Subject.
            var service = new EmailRobotService(_sql.ConnectionString(), 100, 100);
            service.Insert(new EmailViewModel { SMTPHost = "h", SMTPPort = 25, From = new System.Net.Mail.MailAddress("a@example.com"), Password = "p", To = new System.Net.Mail.MailAddress("b@example.com"), Subject = "yedek" });
            string[] paths = { Path.Combine(_sql.DataFolder, "bir.bak"), Path.Combine(_sql.DataFolder, "iki.bak") };
            var events = new List<BackupProcessEventArgs>();
            var backup = new Backup(_sql.ConnectionString(), "SOLRETOR", paths);
            backup.Process += (s, e) => events.Add(e);
            // The second path already holds 1 MiB of zeros, so the copy must overwrite an existing
            // file. The final byte comparison fails if that file is left unchanged.
            File.WriteAllBytes(paths[1], new byte[1 << 20]);

            backup.Start();

            Assert.Equal("1 percent processed.", events[0].Message);
            // The first 102 events are counted 1 to 102, beginning with the 1 percent message and
            // ending with the success message as the 102nd.
            Assert.Equal(Enumerable.Range(1, 102), events.Take(102).Select(e => e.Count));
            Assert.StartsWith("BACKUP DATABASE successfully processed", events[101].Message);
            Assert.Equal(100, events.Last().Count);
            // The last event reports the copy step, with Count back at 100.
            Assert.Equal("Kopyalanıyor.", events.Last().Message);
            foreach (string path in paths)
            {
                // With pooling off, closing the connection also closes the file.
                using (var connection = new SqliteConnection("Data Source=" + path + ";Mode=ReadOnly;Pooling=False"))
                using (var command = new SqliteCommand("SELECT [Subject] FROM [SOLRETOREmailRobot]", connection))
                {
                    connection.Open();
                    Assert.Equal("yedek", command.ExecuteScalar());
                }
            }
            Assert.Equal(File.ReadAllBytes(paths[0]), File.ReadAllBytes(paths[1]));
        }

        [Fact]
        public void AnUnknownDatabaseEndsInBackupException()
        {
            var backup = new Backup(_sql.ConnectionString(), "YOK", new[] { Path.Combine(_sql.DataFolder, "yok.bak") });
            var e = Assert.Throws<BackupException>(() => backup.Start());
            Assert.Contains("Database 'YOK' does not exist.", e.Message);
            Assert.Equal(911, e.Errors[0].Number);
            // A second Start on the same object must fail in the same way.
            Assert.Throws<BackupException>(() => backup.Start());
        }
    }
}
