using System;
using System.Collections.Concurrent;
using System.Text;
using SOLRETOR.Sockets;
using Xunit;

namespace SOLRETOR.Tests
{
    public class SocketTests
    {
        private const string Key = "gizli-anahtar";

        private static T Take<T>(BlockingCollection<T> queue)
        {
            Assert.True(queue.TryTake(out T item, TimeSpan.FromSeconds(10)), "zaman aşımı");
            return item;
        }

        [Fact]
        public void ServerAndClientExchangeStringsBothWays()
        {
            int port = SqlServerStandIn.FreePort();
            var connected = new BlockingCollection<Client>();
            var atServer = new BlockingCollection<ServerDataReceivedEventArgs>();
            var atClient = new BlockingCollection<string>();
            var progress = new BlockingCollection<int>();

            using (var client = new ClientSocket("127.0.0.1", port, 1024, Key))
            using (var server = new ServerSocket(port, 10, Key))
            {
                server.ClientConnected += (s, e) => connected.Add(e.Client);
                server.Received += (s, e) => atServer.Add(e);
                client.Received += (s, e) => atClient.Add(e.Data);
                client.Receiving += (s, e) => progress.Add(e.Percent);
                server.Start();
                client.Connect();

                Client peer = Take(connected);
                client.Send("Merhaba sunucu: ğüşıöç İĞÜŞÖÇ");
                var received = Take(atServer);
                Assert.Equal("Merhaba sunucu: ğüşıöç İĞÜŞÖÇ", received.Data);
                Assert.Same(peer, received.Client);

                peer.Send("Merhaba istemci: çalışıyor");
                Assert.Equal("Merhaba istemci: çalışıyor", Take(atClient));
                Assert.Equal(100, Take(progress));
            }
        }

        [Fact]
        public void ALargeMessageArrivesInPiecesWithProgress()
        {
            int port = SqlServerStandIn.FreePort();
            var atServer = new BlockingCollection<string>();
            var progress = new ConcurrentQueue<ServerDataReceivingEventArgs>();
            var bytes = new byte[30000];
            new Random(1).NextBytes(bytes);
            string big = Convert.ToBase64String(bytes);

            using (var client = new ClientSocket("127.0.0.1", port, 1024, Key))
            using (var server = new ServerSocket(port, 10, Key))
            {
                server.Received += (s, e) => atServer.Add(e.Data);
                server.Receiving += (s, e) => progress.Enqueue(e);
                server.Start();
                client.Connect();
                client.Send(big);

                Assert.Equal(big, Take(atServer));
                var steps = progress.ToArray();
                Assert.True(steps.Length > 1);
                Assert.Equal(steps[0].TotalSize, steps[steps.Length - 1].ReceivedSize);
                Assert.Equal(100, steps[steps.Length - 1].Percent);
            }
        }

        [Fact]
        public void ClientDisconnectedFiresWhenTheClientGoesAway()
        {
            int port = SqlServerStandIn.FreePort();
            var disconnected = new BlockingCollection<Client>();
            var connected = new BlockingCollection<Client>();

            using (var server = new ServerSocket(port, 10, Key))
            {
                server.ClientConnected += (s, e) => connected.Add(e.Client);
                server.ClientDisconnected += (s, e) => disconnected.Add(e.Client);
                server.Start();
                var client = new ClientSocket("127.0.0.1", port, 1024, Key);
                client.Connect();
                Client peer = Take(connected);
                client.Dispose();

                Assert.Same(peer, Take(disconnected));
                Assert.Empty(server.Clients);
            }
        }

        [Fact]
        public void OnlyTheSameKeyDecrypts()
        {
            var rijndael = new SOLRETOR.Cryptography.Rijndael();
            byte[] data = Encoding.UTF8.GetBytes("şifreli metin");
            byte[] key = Encoding.UTF8.GetBytes(Key);
            byte[] encrypted = rijndael.Encrypt(data, key);

            Assert.NotEqual(data, encrypted);
            Assert.Equal(data, rijndael.Decrypt(encrypted, key));
            Assert.Equal(data, rijndael.Decrypt(rijndael.Encrypt(data, new byte[0]), new byte[0]));
            byte[] wrong = null;
            try { wrong = rijndael.Decrypt(encrypted, Encoding.UTF8.GetBytes("başka")); }
            catch (System.Security.Cryptography.CryptographicException) { }
            Assert.NotEqual(data, wrong);
        }
    }
}
