/*
 * Connects to a server over TCP and exchanges the same framed messages as the server side. Send
 * writes a framed string, and a SocketDataReceiver reads incoming frames asynchronously and raises
 * Receiving and Received. A five-second timer sends a ping byte so that a broken connection is
 * noticed. Any receive error or failed ping raises Disconnected. The constructor creates the
 * socket and receiver but does not connect, so Connect must run before sending or receiving. After
 * Dispose, Connect builds a fresh socket and receiver from the stored settings.
 */
using SOLRETOR.Sockets.Internal;

using System;
using System.Net.Sockets;
using System.Timers;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Sunucudan veri alır veriyi sunucuya gönderir.
    /// </summary>
    public class ClientSocket : IDisposable
    {
        /// <summary>
        /// Bu istemci soketi.
        /// </summary>
        private Socket _socket;

        /// <summary>
        /// Sunucunun ve portunun ip adresi bu kısımda yazıyor
        /// </summary>
        private string _host;

        /// <summary>
        /// Sunucunun ve portunun ip adresi bu kısımda yazıyor
        /// </summary>
        private int _port;

        /// <summary>
        /// Yazma ve/veya okuma boyutu.
        /// </summary>
        private int _bufferSize;

        /// <summary>
        /// Şifreleme anahtarı.
        /// </summary>
        private string _cryptoKey;

        /// <summary>
        /// Veri alıcısı.
        /// </summary>
        private SocketDataReceiver _dataReceiver;

        /// <summary>
        /// Bağlantı kontrolü zamanlayıcısı.
        /// </summary>
        private Timer _pingTimer;


        /// <summary>
        /// Veri alınmaya başladığında meydana gelir.
        /// </summary>
        public event ReceivingEventHandler Receiving
        {
            // The accessors store nothing here. Under _lock, they add or remove the handler on
            // whichever receiver _dataReceiver holds at that moment.
            add
            {
                lock (_lock)
                {
                    _dataReceiver.Receiving += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    _dataReceiver.Receiving -= value;
                }
            }
        }   

        /// <summary>
        /// Veri alındığı zaman meydana gelir.
        /// </summary>
        public event ReceivedEventHandler Received
        {
            add
            {
                lock (_lock)
                {
                    _dataReceiver.Received += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    _dataReceiver.Received -= value;
                }
            }
        }

        /// <summary>
        /// Bağlantı kesildiğinde meydana gelir.
        /// </summary>
        public event SocketEventHandler Disconnected;

        /// <summary>
        /// Field initialisers run before the constructor body, so the event accessors can lock on
        /// this as soon as the object exists.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Sunucunun IP adresi, portu, maksimum buffer boyutu ve şifreleme anahtarı ile ClientSocket sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="host">Sunucunun IP adresi.</param>
        /// <param name="port">Sunucunun portu.</param>
        /// <param name="bufferSize">Maksimum buffer boyutu.</param> 
        /// <param name="cryptoKey">Şifreleme anahtarı.</param>
        public ClientSocket(string host, int port, int bufferSize, string cryptoKey)
        {
            if (host == null) throw new ArgumentNullException("host");
            if (port < 0 || port > 65535) throw new ArgumentOutOfRangeException("port");
            if (bufferSize < 0) throw new ArgumentOutOfRangeException("bufferSize");
            if (cryptoKey == null) throw new ArgumentNullException("cryptoKey");

            _host = host;
            _port = port;
            _bufferSize = bufferSize;
            _cryptoKey = cryptoKey;
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _dataReceiver = new SocketDataReceiver(_socket, _bufferSize, _cryptoKey);
            // Every receive failure, including the peer closing the connection, reaches callers
            // only as Disconnected. The exception inside the error arguments is not passed on.
            _dataReceiver.Error += (s, e) => OnDisconnected(new SocketEventArgs());
        }


        /// <summary>
        /// Sunucuya bağlanır.
        /// </summary>
        public void Connect()
        {
            // Dispose sets _socket to null. This branch rebuilds the socket and receiver with the
            // stored host, port, buffer size and key, so the object can reconnect after disposal.
            if (_socket == null)
            {
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _dataReceiver = new SocketDataReceiver(_socket, _bufferSize, _cryptoKey);
                _dataReceiver.Error += (s, e) => OnDisconnected(new SocketEventArgs());
            }

            _socket.Connect(_host, _port);
            // The receive loop needs a connected socket. If it were started before Connect,
            // BeginReceive would fail and raise Disconnected at once.
            _dataReceiver.BeginReceive();

            // A new timer is created on every Connect. The interval is in milliseconds, so 5000
            // means one ping every five seconds.
            _pingTimer = new Timer(5000); //5sn
            _pingTimer.Elapsed += (s, e) =>
            {
                try
                {
                    SocketUtils.SendCode(_socket, SocketDataType.Ping);
                }
                catch
                {
                    // A failed ping counts as a lost connection. Disconnected is raised and the
                    // timer stops, so the event is not repeated every five seconds.
                    OnDisconnected(new SocketEventArgs());
                    _pingTimer?.Stop();
                }
            };
            _pingTimer.Start();
        }

        /// <summary>
        /// Belirtilen veriyi sunucuya gönderir.
        /// </summary>
        /// <param name="data">Gönderilecek veri.</param>
        public void Send(string data)
        {
            if (data == null) throw new ArgumentNullException("data");

            // After Dispose, _socket is null, so SocketUtils.Send throws ArgumentNullException
            // until Connect runs again.
            SocketUtils.Send(_socket, data, _cryptoKey);
        }

        /// <summary>
        /// Sunucudan veri alır.
        /// </summary>
        /// <returns>Alınan veri.</returns>
        public string Receive()
        {
            // Blocking read of the next data frame. Pings that arrive in between are skipped by
            // the receiver.
            return _dataReceiver.Receive();
        }


        /// <summary>
        /// Bağlantı kesildiğinde bu metot tetiklenir.
        /// </summary>
        /// <param name="e">Olayla ilgili veri.</param>
        protected virtual void OnDisconnected(SocketEventArgs e)
        {
            if (Disconnected != null)
                Disconnected(this, e);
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
            if (disposing)
            {
                if (_socket != null)
                {
                    // The timer is disposed before the socket so that no new ping starts against a
                    // disposed socket.
                    if (_pingTimer != null)
                    {
                        _pingTimer.Dispose();
                        _pingTimer = null;
                    }

                    _socket.Dispose();
                    _socket = null;
                    
                    // The receiver's Dispose releases only its partial message stream. The socket
                    // itself is disposed above.
                    _dataReceiver.Dispose();
                    _dataReceiver = null;
                }
            }
        }

        #endregion
    }
}
