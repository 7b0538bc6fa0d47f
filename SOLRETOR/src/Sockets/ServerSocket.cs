/*
 * Listens for TCP connections on a port and keeps one Client per accepted connection in Clients.
 * Each client gets its own asynchronous receive loop. Its progress, completed messages and errors
 * are raised as server events tagged with that client, and a receive error closes the client. A
 * five-second timer pings every client and closes those whose sockets report a reset, an abort or
 * disposal. Clients are removed and disposed only through Close, under _lock, so the ping loop and
 * Close never change the list at the same time.
 */
using SOLRETOR.Sockets.Internal;

using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Verileri alır ve istemcilere gönderir.
    /// </summary>
    public class ServerSocket : IDisposable
    {
        /// <summary>
        /// Sunucu soketi.
        /// </summary>
        private Socket _socket;

        /// <summary>
        /// Port numarası.
        /// </summary>
        private int _port;

        /// <summary>
        /// Backlog boyutu
        /// </summary>
        private int _backlog;

        /// <summary>
        /// Alma ve gerekliyse veri bayt birimi gönderme boyutu. Bu bayt , sokete aktarılır ve sokettan bayt cinsinden bilgi alınır. Bundan sonra bilgiler 1 MB'dan büyükse 1 MB' a kadar alınıyor.
        /// </summary>
        private int _bufferSize;

        /// <summary>
        /// Şifreleme anahtarı.
        /// </summary>
        private string _cryptoKey;

        /// <summary>
        /// İstemcilerin canlı olup olmadıklarını kontrol eden zamanlayıcı.
        /// </summary>
        private Timer _pingTimer;

        /// <summary>
        /// Sunucu başladı mı?
        /// </summary>
        private bool _started;

        /// <summary>
        /// Nesne atıldı mı?
        /// </summary>
        private bool _disposed;


        /// <summary>
        /// İstemciler.
        /// </summary>
        public ClientCollection Clients { get; private set; }


        /// <summary>
        /// Bir istemci sunucuya bağlandı.
        /// </summary>
        public event ClientOperationEventHandler ClientConnected;

        /// <summary>
        /// Bir istemciden sunucuya, veri alınması başladı.
        /// </summary>
        public event ServerDataReceivingEventHandler Receiving;

        /// <summary>
        /// Bir istemciden sunucuya, veri alınması tamamlandı.
        /// </summary>
        public event ServerDataReceivedEventHandler Received;

        /// <summary>
        /// Bir istemci sunucuya bağlantısını sonlandırdı.
        /// </summary>
        public event ClientOperationEventHandler ClientDisconnected;

        /// <summary>
        /// Guards Clients in the ping loop and in Close. C# locks are re-entrant, so Close can take
        /// this lock again while the ping loop already holds it.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Belirtilen port, backlog ve şifreleme anahtarlarını kullanarak ServerSocket sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="port">Port numarası.</param>
        /// <param name="backlog">Backlog boyutu.</param>
        /// <param name="cryptoKey">Şifreleme anahtarı.</param>
        public ServerSocket(int port, int backlog, string cryptoKey)
        {
            if (port < 0 || port > 65535) throw new ArgumentOutOfRangeException("port");
            if (backlog < 0) throw new ArgumentOutOfRangeException("backlog");
            if (cryptoKey == null) throw new ArgumentNullException("cryptoKey");

            _port = port;
            _backlog = backlog;
            _cryptoKey = cryptoKey;

            // Every client uses a fixed 2048-byte receive chunk. The constructor has no parameter
            // for this size.
            _bufferSize = 2048; // 2 KB
            Clients = new ClientCollection();

            // The timer is created here but started only by Start, so no pings go out before the
            // server listens.
            _pingTimer = new Timer(5000); // 5 sn
            _pingTimer.Elapsed += (_, __) =>
            {
                lock (_lock)
                {
                    for (int i = 0; i < Clients.Count; i++)
                    {
                        Client client = Clients[i];
                        try
                        {
                            // Sends only the one-byte ping code. The client's receiver skips it
                            // and waits for the next type byte.
                            client.SendCode(SocketDataType.Ping);
                        }
                        catch (SocketException socketException)
                        {
                            // Only these two codes close the client. Other socket errors are
                            // caught here and the client stays in the list until the next tick.
                            if (
                                socketException.SocketErrorCode == SocketError.ConnectionReset ||
                                socketException.SocketErrorCode == SocketError.ConnectionAborted
                                )
                            {
                                Close(client);
                                // Example: closing index 2 of 5 moves the old index 3 into slot 2.
                                // The decrement makes the loop test slot 2 again instead of
                                // skipping that client.
                                i--; // Kapatılan istemci listeden çıktı, sıradaki onun yerine geçti
                            }
                        }
                        catch (Exception exception)
                        {
                            // A disposed client has a null or disposed socket, which shows up as
                            // one of these two exceptions. The client is closed as a lost
                            // connection.
                            if (
                                exception is NullReferenceException ||
                                exception is ObjectDisposedException
                            )
                            {
                                Close(client);
                                i--; // Kapatılan istemci listeden çıktı, sıradaki onun yerine geçti
                                continue;
                            }
                            throw;
                        }
                    }
                }
            };
        }


        /// <summary>
        /// Sunucuyu başlatır.
        /// </summary>
        public void Start()
        {
            // _started is never reset, so a server instance can be started only once.
            if (_started) throw new InvalidOperationException("Server already started.");

            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.Bind(new IPEndPoint(IPAddress.Any, _port));
            _socket.Listen(_backlog);

            _started = true;
            _pingTimer.Start();
            _socket.BeginAccept(AcceptCallback, null);
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            Socket socket = null;
            try
            {
                socket = _socket.EndAccept(ar);
            }
            catch (Exception ex)
            {
                // Dispose disposes _socket and sets it to null, so these two exceptions mean the
                // server is shutting down. The accept loop then ends without accepting again.
                if (ex is NullReferenceException || ex is ObjectDisposedException)
                    return;
                throw;
            }
            Client client = new Client(socket, _bufferSize, _cryptoKey);
            Clients.Add(client);
            // Each lambda captures its own client, which is how the server events know which
            // connection raised them.
            client.DataReceiver.Receiving += (s, e) => OnReceiving(new ServerDataReceivingEventArgs(client, e.TotalSize, e.ReceivedSize));
            client.DataReceiver.Received += (s, e) => OnReceived(new ServerDataReceivedEventArgs(client, e.Data));
            // Any receive error, including an orderly close by the peer, removes and disposes the
            // client and raises ClientDisconnected.
            client.DataReceiver.Error += (s, e) => Close(client);
            client.DataReceiver.BeginReceive();

            // O  sokete ait işleri yapıyorken başka bir soketten bağlantı isteği gelirse  sokete ait iş bitmeden dinlenmiyor
            _socket.BeginAccept(AcceptCallback, null);
            // Raised after accepting has resumed. The receive loop may already be raising events
            // for this client before handlers see it connect.
            OnClientConnected(new ClientOperationEventArgs(client));
        }

        /// <summary>
        /// Sunucuya bağlı olan bir istemcinin bağlantısını sonlandırır.
        /// </summary>
        /// <param name="client">Bağlantı kesilmesi gereken istemci.</param>
        public void Close(Client client)
        {
            lock (_lock)
            {
                if (client == null) throw new ArgumentNullException("client");
                // A client that was already removed is tolerated: Remove returns false,
                // Client.Dispose does nothing the second time, and ClientDisconnected is still
                // raised.
                Clients.Remove(client);
                client.Dispose();
            }
            // Raised outside this lock. When the ping loop calls Close, though, its outer lock is
            // still held while handlers run.
            OnClientDisconnected(new ClientOperationEventArgs(client));
        }

        /// <summary>
        /// Bir istemci sunucuya bağlandığında bu metot tetiklenir.
        /// </summary>
        /// <param name="args">Olay ile ilgili veri.</param>
        protected virtual void OnClientConnected(ClientOperationEventArgs args)
        {
            if (ClientConnected != null)
                ClientConnected(this, args);
        }

        /// <summary>
        /// Bir istemciden sunucuya, veri alınması başladı.
        /// </summary>
        /// <param name="args">Olay ile ilgili veri.</param>
        protected virtual void OnReceiving(ServerDataReceivingEventArgs args)
        {
            if (Receiving != null)
                Receiving(this, args);
        }

        /// <summary>
        /// Bir istemciden sunucuya, veri alınması tamamlandı.
        /// </summary>
        /// <param name="args">Olay ile ilgili veri.</param>
        protected virtual void OnReceived(ServerDataReceivedEventArgs args)
        {
            if (Received != null)
                Received(this, args);
        }

        /// <summary>
        /// Bir istemci sunucuya bağlantısını sonlandırdı.
        /// </summary>
        /// <param name="args">Olay ile ilgili veri.</param>
        protected virtual void OnClientDisconnected(ClientOperationEventArgs args)
        {
            if (ClientDisconnected != null)
                ClientDisconnected(this, args);
        }

        #region IDisposable Members


        /// <summary>
        /// Nesnenin işini bitirir. Bu metot aslında disposing parametresi true bu şekilde çağırır.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nesnenin işini bitirir.
        /// </summary>
        /// <param name="disposing">Dispose edilebilir.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The timer is disposed first so that no ping tick walks the list while it is
                    // being emptied.
                    _pingTimer.Dispose();

                    while (Clients.Count != 0)
                    {
                        // Close removes the client at index 0 each time, raising
                        // ClientDisconnected for it, until the list is empty.
                        Close(Clients[0]);
                    }

                    if (_socket != null)
                    {
                        // Disposing the listening socket completes any pending accept, which
                        // AcceptCallback treats as shutdown.
                        _socket.Dispose();
                        _socket = null;
                    }
                }
                _disposed = true;
            }
        }


        #endregion
    }
}
