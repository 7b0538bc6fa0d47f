/*
 * Runs a netDumbster SimpleSmtpServer on a free local port, stores an email addressed to that
 * server, and sends it with SendEmail by id. The test then checks what the server received: the
 * sender, the recipient, the Subject and Reply-To headers, an HTML content type and the unchanged
 * body. A second test checks that an unknown id throws.
 */
using System.Net.Mail;
using netDumbster.smtp;
using SOLRETOR.Mail;
using Xunit;

namespace SOLRETOR.Tests
{
    public class SendEmailTests : IClassFixture<SqlServerStandIn>
    {
        private readonly SqlServerStandIn _sql;

        public SendEmailTests(SqlServerStandIn sql)
        {
            _sql = sql;
        }

        [Fact]
        public void SendsTheStoredEmailThroughItsSmtpServer()
        {
            int port = SqlServerStandIn.FreePort();

            using (SimpleSmtpServer smtp = SimpleSmtpServer.Start(port))
            {
                var service = new EmailRobotService(_sql.ConnectionString(), 100, 100);
                // Module, status and ModuleInfo are left at their defaults. Only the SMTP settings
                // and the addresses matter for sending.
                int id = service.Insert(new EmailViewModel
                {
                    SMTPHost = "127.0.0.1",
                    SMTPPort = port,
                    From = new MailAddress("robot@example.com"),
                    Password = "parola",
                    ReplyTo = new MailAddress("cevap@example.com"),
                    To = new MailAddress("alici@example.com"),
                    Subject = "Rapor hazir",
                    Body = "<p>Merhaba</p>"
                });

                service.SendEmail(id);

                // The count is read right after SendEmail returns, so the test relies on delivery
                // being finished by then.
                Assert.Equal(1, smtp.ReceivedEmailCount);
                SmtpMessage message = smtp.ReceivedEmail[0];
                Assert.Equal("robot@example.com", message.FromAddress.Address);
                Assert.Equal("alici@example.com", message.ToAddresses[0].Address);
                Assert.Equal("Rapor hazir", message.Headers["Subject"]);
                Assert.Equal("cevap@example.com", message.Headers["Reply-To"]);
                // The body must go out as text/html, not plain text.
                Assert.Contains("Content-Type: text/html", message.Data);
                Assert.Equal("<p>Merhaba</p>", message.MessageParts[0].BodyData);
            }
        }

        [Fact]
        public void AMissingIdThrowsEmailServiceException()
        {
            var service = new EmailRobotService(_sql.ConnectionString(), 100, 100);
            // Unlike FindById, which returns null for an unknown id, SendEmail throws
            // EmailServiceException.
            Assert.Throws<EmailServiceException>(() => service.SendEmail(int.MaxValue));
        }
    }
}
