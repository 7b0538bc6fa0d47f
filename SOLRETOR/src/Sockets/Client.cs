/*
 * Wraps one accepted socket on the server side. It pairs the socket with a SocketDataReceiver that
 * reads framed messages and with send methods that write them. Send frames a string through
 * SocketUtils.ConvertToBytes and writes it synchronously. SendCode writes a single type byte,
 * which the peer's receiver reads as a message header. This object owns the socket and the two
 * AutoResetEvent objects and releases them in Dispose. The receiver uses the same socket, so it
 * stops working once Dispose has run.
 */
using SOLRETOR.Sockets.Internal;

using System;
using System.Net.Sockets;
using System.Threading;

namespace SOLRETOR.Sockets
{
    public class Client : IDisposable
    {
        internal DataWriter DataWriter;
        /// <summary>
        /// Built in the constructor over the same socket and key. ServerSocket wires its events and
        /// starts its asynchronous read loop.
        /// </summary>
        internal SocketDataReceiver DataReceiver;

        /// <summary>
        /// Alma ve gerekliyse veri bayt birimi gönderme boyutu. Bu bayt , sokete aktarılır ve sokettan bayt cinsinden bilgi alınır. Bundan sonra bilgiler 1 MB'dan büyükse 1 MB' a kadar alınıyor
        /// </summary>
        private int _maxBufferSize;

        /// <summary>
        /// Şifreleme anahtarı.
        /// </summary>
        private string _cryptoKey;

        /// <summary>
        /// Nesne dispose edildi mi?
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Alıcının Mail tipini belirlemek Amaçlı
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// S1 clientı tarafından tetiklenen event
        /// </summary>
        public AutoResetEvent ARE1 { get; set; }

        /// <summary>
        /// S2 clientından tetiklenen event
        /// </summary>
        public AutoResetEvent ARE2 { get; set; }

        /// <summary>
        /// Nesne dispose edildi mi?
        /// </summary>
        internal bool IsDisposed { get { return _disposed; } }

        /// <summary>
        /// İstemciye ait Socket.
        /// </summary>        
        internal Socket Socket { get; private set; }

        /// <summary>
        /// Belirtilen soket ve verilerin küçük parçalara bölünüp gönderileceği maksimum boyutu(bayt cinsinden) kullanarak Client sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="socket">İstemciye ait soket.</param>
        /// <param name="maxBufferSize">Max birim boyutu.</param>
        /// <param name="cryptoKey">Şifreleme anahtarı.</param>
        public Client(Socket socket, int maxBufferSize, string cryptoKey)
        {
            if (socket == null) throw new ArgumentNullException("socket");
            if (maxBufferSize < 0) throw new ArgumentOutOfRangeException("maxBufferSize");
            if (cryptoKey == null) throw new ArgumentNullException("cryptoKey");

            Socket = socket;

            _maxBufferSize = maxBufferSize;
            _cryptoKey = cryptoKey;
            this.DataWriter = new DataWriter(maxBufferSize);
            DataReceiver = new SocketDataReceiver(socket, maxBufferSize, cryptoKey);
            Name = string.Empty;
            // Both events start unsignalled, so a wait on either one blocks until some caller sets
            // it. They are disposed together with the socket.
            ARE1 = new AutoResetEvent(false);
            ARE2 = new AutoResetEvent(false);
            _disposed = false;
        }

        /// <summary>
        /// Veriyi istemciden alır.
        /// </summary>
        /// <returns>Veri.</returns>
        public string Receive()
        {
            // Reads synchronously through the receiver's blocking Receive, which skips ping bytes
            // and returns the next decoded data message.
            return DataReceiver.Receive();
        }

        /// <summary>
        /// Belirtilen veriyi gönderir.
        /// </summary>
        /// <param name="data">Gönderilecek veri.</param>
        public void Send(string data)
        {
            if (_disposed) throw new ObjectDisposedException(GetType().FullName);
            if (data == null) throw new ArgumentNullException("data");

            // The buffer holds a whole frame: one type byte, a four-byte length and the
            // compressed, encrypted payload. One Send therefore writes a complete message.
            byte[] buffer = SocketUtils.ConvertToBytes(data, _cryptoKey);
            Socket.Send(buffer);
        }

        /// <summary>
        /// Veri tipi gönderir.
        /// </summary>
        internal void SendCode(SocketDataType code)
        {
            // Only the low byte of the enum value is sent, as a one-byte header such as the Ping
            // code that the server's timer sends.
            if (code < 0) throw new ArgumentOutOfRangeException("code");

            byte[] buffer = new byte[] { (byte)code };
            Socket.Send(buffer);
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
                    if (Socket != null)
                    {
                        // Shutdown throws if the socket is already disconnected. The error is
                        // ignored so that disposal still disposes the socket and clears the field.
                        try { Socket.Shutdown(SocketShutdown.Both); }
                        catch { }
                        Socket.Dispose();
                        Socket = null;
                    }
                    ARE1.Dispose();
                    ARE2.Dispose();
                }
                // Once this flag is set, later Dispose calls do nothing and Send throws
                // ObjectDisposedException.
                _disposed = true;
            }
        }


        #endregion
    }
}
