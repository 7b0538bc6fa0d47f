/*
 * Checks that SelectToSend picks only ON_QUEUE and RESEND rows in id order and caps them by the
 * two limits given as the service's last constructor arguments. Rows with ERROR or SUCCESS status
 * never appear. The SUCCESS row does count against a@'s sending this month and today.
 */
using System.Linq;
using System.Net.Mail;
using SOLRETOR.Mail;
using Xunit;

namespace SOLRETOR.Tests
{
    public class SelectToSendTests : IClassFixture<SqlServerStandIn>
    {
        private readonly SqlServerStandIn _sql;

        public SelectToSendTests(SqlServerStandIn sql)
        {
            _sql = sql;
        }

        private static EmailViewModel Email(string from, int status)
        {
            return new EmailViewModel { SMTPHost = "127.0.0.1", SMTPPort = 25, From = new MailAddress(from), Password = "p", To = new MailAddress("alici@example.com"), Status = status };
        }

        [Fact]
        public void QueuedAndResentEmailsWithinTheMonthlyAndEachSendersDailyLimit()
        {
            var service = new EmailRobotService(_sql.ConnectionString("ERAPOR"), 100, 100);
            int a1 = service.Insert(Email("a@example.com", EmailStatus.ON_QUEUE));
            int a2 = service.Insert(Email("a@example.com", EmailStatus.RESEND));
            int b1 = service.Insert(Email("b@example.com", EmailStatus.ON_QUEUE));
            int b2 = service.Insert(Email("b@example.com", EmailStatus.ON_QUEUE));
            service.Insert(Email("a@example.com", EmailStatus.ERROR));
            int sent = service.Insert(Email("a@example.com", EmailStatus.ON_QUEUE));
            // Marking one a@ row as SUCCESS sets its SentDate, which is what the limits count.
            service.Update(sent, EmailStatus.SUCCESS, null, null);

            // With both limits at 100, all four waiting rows come back.
            Assert.Equal(new[] { a1, a2, b1, b2 }, service.SelectToSend().Select(x => x.Id));
            // One sent this month and today by a@: row number + that count must stay under each limit.
            Assert.Equal(new[] { a1, a2, b1 }, new EmailRobotService(_sql.ConnectionString("ERAPOR"), 100, 4).SelectToSend().Select(x => x.Id));
            // Lowering the other limit to 4 drops both of b@'s rows, leaving only a@'s two.
            Assert.Equal(new[] { a1, a2 }, new EmailRobotService(_sql.ConnectionString("ERAPOR"), 4, 100).SelectToSend().Select(x => x.Id));
        }
    }
}
