using System;
using System.Data.SqlClient;
using System.IO;
using System.Net.Mail;
using System.Threading;
using SOLRETOR.Logging;
using SOLRETOR.Mail;
using SOLRETOR.Sockets;
using SOLRETOR.Sql;

namespace SOLRETOR.Example
{
    /// <summary>
    /// SOLRETOR kütüphanesinin kısa örneği: günlük, e-posta kuyruğu, gönderim, yedek ve soket mesajlaşması.
    /// Kullanım: dotnet run -- "bağlantı dizesi" smtpPort klasör
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: SOLRETOR.Example <connection string> <smtp port> <folder>");
                return 2;
            }
            string connectionString = args[0];
            int smtpPort = int.Parse(args[1]);
            string folder = Directory.CreateDirectory(args[2]).FullName;

            ILogger logger = new TextLogger(Path.Combine(folder, "example.log"));
            logger.Info("Örnek başladı.");
            Console.WriteLine("TextLogger: " + File.ReadAllText(Path.Combine(folder, "example.log")).Trim());

            var service = new EmailRobotService(connectionString, 1000, 100);
            int id = service.Insert(new EmailViewModel
            {
                Module = 1,
                ReferenceId = 1,
                SMTPHost = "127.0.0.1",
                SMTPPort = smtpPort,
                From = new MailAddress("robot@example.com"),
                Password = "parola",
                ReplyTo = new MailAddress("cevap@example.com"),
                To = new MailAddress("alici@example.com"),
                Subject = "SOLRETOR örnek e-postası",
                Body = "<p>Merhaba, bu bir örnek e-postadır.</p>"
            });
            Console.WriteLine("Insert: " + id);

            foreach (EmailViewModel email in service.SelectToSend())
            {
                try
                {
                    service.SendEmail(email.Id);
                    Console.WriteLine("SendEmail " + email.Id + ": gönderildi, Update: " + service.Update(email.Id, EmailStatus.SUCCESS, null, null));
                }
                catch (SmtpException e)
                {
                    Console.WriteLine("SendEmail " + email.Id + ": " + e.Message + ", Update: " + service.Update(email.Id, EmailStatus.RESEND, e.Message, null));
                    logger.Error(e.Message);
                }
            }
            Console.WriteLine("FindById " + id + ": durum " + service.FindById(id).Status);

            string database = new SqlConnectionStringBuilder(connectionString).InitialCatalog;
            var backup = new Backup(connectionString, database, new[] { Path.Combine(folder, database + ".bak"), Path.Combine(folder, database + "-kopya.bak") });
            string last = null;
            backup.Process += (s, e) => last = e.Count + " " + e.Message;
            backup.Start();
            Console.WriteLine("Backup: son ilerleme " + last);

            using (var received = new ManualResetEvent(false))
            using (var client = new ClientSocket("127.0.0.1", 37037, 2048, "anahtar"))
            using (var server = new ServerSocket(37037, 10, "anahtar"))
            {
                server.Received += (s, e) =>
                {
                    Console.WriteLine("ServerSocket aldı: " + e.Data);
                    e.Client.Send("Aldım: " + e.Data);
                };
                client.Received += (s, e) =>
                {
                    Console.WriteLine("ClientSocket aldı: " + e.Data);
                    received.Set();
                };
                server.Start();
                client.Connect();
                client.Send("Merhaba sunucu");
                if (!received.WaitOne(10000)) Console.WriteLine("ClientSocket: yanıt gelmedi");
            }

            logger.Info("Örnek bitti.");
            return 0;
        }
    }
}
