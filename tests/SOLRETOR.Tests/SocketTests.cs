/*
 * Exercises the socket layer: ServerSocket accepts connections, ClientSocket connects, and both
 * wrap a Client that sends and receives strings under a shared key. Events arrive on other
 * threads, so the handlers only push their data into blocking collections. Take then waits on
 * those collections with a timeout, which turns event order into plain sequential assertions. The
 * last tests drive Client, DataWriter and Rijndael directly, without the server.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SOLRETOR.Sockets;
using Xunit;

namespace SOLRETOR.Tests
{
    public class SocketTests
    {
        private const string Key = "gizli-anahtar";

        /// <summary>
        /// Take fails the test with a timeout message instead of hanging when an expected event
        /// never comes.
        /// </summary>
        private static T Take<T>(BlockingCollection<T> queue, int seconds = 10)
        {
            Assert.True(queue.TryTake(out T item, TimeSpan.FromSeconds(seconds)), "zaman aşımı");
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

            // The client is created before the server, but it only connects after Start.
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
                // The non-ASCII letters check that text survives the trip byte for byte.
                client.Send("Merhaba sunucu: ğüşıöç İĞÜŞÖÇ");
                var received = Take(atServer);
                Assert.Equal("Merhaba sunucu: ğüşıöç İĞÜŞÖÇ", received.Data);
                // Received carries the same Client instance that ClientConnected reported.
                Assert.Same(peer, received.Client);

                peer.Send("Merhaba istemci: çalışıyor");
                Assert.Equal("Merhaba istemci: çalışıyor", Take(atClient));
                // A short message reports its first receiving progress already at 100 percent.
                Assert.Equal(100, Take(progress));
            }
        }

        [Fact]
        public void ALargeMessageArrivesInPiecesWithProgress()
        {
            int port = SqlServerStandIn.FreePort();
            var atServer = new BlockingCollection<string>();
            var progress = new ConcurrentQueue<ServerDataReceivingEventArgs>();
            // Random(1) gives the same bytes on every run. Base64 of 30000 bytes is 40000
            // characters, far more than the 1024 given to the client.
            var bytes = new byte[30000];
            new Random(1).NextBytes(bytes);
            string big = Convert.ToBase64String(bytes);

            using (var client = new ClientSocket("127.0.0.1", port, 1024, Key))
            using (var server = new ServerSocket(port, 10, Key))
            {
                server.Received += (s, e) => atServer.Add(e.Data);
                // A plain queue is enough here, because it is read only after Received has fired.
                server.Receiving += (s, e) => progress.Enqueue(e);
                server.Start();
                client.Connect();
                client.Send(big);

                Assert.Equal(big, Take(atServer));
                var steps = progress.ToArray();
                Assert.True(steps.Length > 1);
                // The total announced in the first step equals the bytes counted in the last step,
                // and the last step reports 100.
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
                // Disposing the client must raise ClientDisconnected for the same peer and remove
                // it from server.Clients.
                client.Dispose();

                Assert.Same(peer, Take(disconnected));
                Assert.Empty(server.Clients);
            }
        }

        [Fact]
        public void EachSideSeesAClosedConnectionBeforeTheFirstPing()
        {
            int port = SqlServerStandIn.FreePort();
            var connected = new BlockingCollection<Client>();
            var disconnected = new BlockingCollection<Client>();
            var clientDisconnected = new BlockingCollection<bool>();

            using (var server = new ServerSocket(port, 10, Key))
            {
                server.ClientConnected += (s, e) => connected.Add(e.Client);
                server.ClientDisconnected += (s, e) => disconnected.Add(e.Client);
                server.Start();
                using (var client = new ClientSocket("127.0.0.1", port, 1024, Key))
                {
                    client.Disconnected += (s, e) => clientDisconnected.Add(true);
                    client.Connect();
                    server.Close(Take(connected));
                    // When the server closes a client, the client must notice within three
                    // seconds.
                    Take(clientDisconnected, 3);
                }

                // A client that goes away while the size, then the data of a message is on its way.
                foreach (byte[] part in new[] { new byte[] { 0, 100, 0 }, new byte[] { 0, 100, 0, 0, 0, 1, 2, 3 } })
                {
                    // A raw socket sends only part of a message and then shuts down its send side.
                    // Disconnect events for peers closed earlier may still be queued, so the loop
                    // discards them until this peer's event appears.
                    using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                    {
                        socket.Connect("127.0.0.1", port);
                        Client peer = Take(connected);
                        socket.Send(part);
                        socket.Shutdown(SocketShutdown.Send);
                        while (Take(disconnected, 3) != peer) { }
                    }
                }
            }
        }

        [Fact]
        public void ASynchronousReceiveGetsAMessageThenFailsOnAClosedConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(listener.LocalEndpoint);
            using (var client = new Client(socket, 1024, Key))
            {
                var sender = new Client(listener.AcceptSocket(), 1024, Key);
                // Stopping the listener does not close the socket it has already accepted.
                listener.Stop();
                sender.Send("eşzamanlı ileti");
                Assert.Equal("eşzamanlı ileti", client.Receive());

                sender.Dispose();
                Task<string> receive = Task.Run(() => client.Receive());
                var e = Assert.Throws<AggregateException>(() => receive.Wait(TimeSpan.FromSeconds(3)));
                Assert.IsType<SocketException>(e.InnerException);
            }
        }

        [Fact]
        public void DataWriterReadsAFourByteValueWrittenInPieces()
        {
            // The buffer holds 2 bytes. Start(4) expects four bytes, and each Write(2) appends the
            // two bytes just copied into Buffer. ToInt32 then reads the assembled value, and
            // BitConverter uses the same byte order when writing and reading.
            using (var writer = new DataWriter(2))
            {
                byte[] value = BitConverter.GetBytes(123456789);
                writer.Start(4);
                Array.Copy(value, 0, writer.Buffer, 0, 2);
                writer.Write(2);
                Array.Copy(value, 2, writer.Buffer, 0, 2);
                writer.Write(2);
                Assert.Equal(123456789, writer.ToInt32());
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
            // A wrong key may either throw CryptographicException or return different bytes. Both
            // pass, because wrong then stays null or differs from data.
            try { wrong = rijndael.Decrypt(encrypted, Encoding.UTF8.GetBytes("başka")); }
            catch (System.Security.Cryptography.CryptographicException) { }
            Assert.NotEqual(data, wrong);
        }
    }
}
