/*
 * Reads framed messages from a socket. Each frame is one type byte; a data frame then has a
 * four-byte length in machine byte order and that many payload bytes. BeginReceive starts a
 * callback chain that reads the type, then the length, then the payload in chunks. The chain
 * raises Receiving after each chunk and Received with the decoded text when the payload is
 * complete, then starts over. The blocking Receive instead reads one whole message on the caller's
 * thread. A socket failure, a zero-byte read, an unknown type byte or a negative length raises
 * Error and ends the chain, so no further reads are issued.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace SOLRETOR.Sockets.Internal
{
    /// <summary>
    /// Soketten veri alınmasını sağlar.
    /// </summary>
    class SocketDataReceiver : IDisposable
    {
        /// <summary>
        /// Veri kaynağı.
        /// </summary>
        private Socket _socket;

        /// <summary>
        /// Tampon boyutu.
        /// </summary>
        private int _bufferSize;

        /// <summary>
        /// Şifreleme anahtarı.
        /// </summary>
        private string _cryptoKey;

        /// <summary>
        /// Veri alma akışı.
        /// </summary>
        private MemoryStream _memoryStream;

        /// <summary>
        /// Alınacak veri boyutu.
        /// </summary>
        private int _dataSize;


        /// <summary>
        /// Veri alma olayı tetiklenmesi gerektiğinde meydana gelir.
        /// </summary>
        public event ReceivingEventHandler Receiving;        

        /// <summary>
        /// Tüm veri alındığı zaman meydana gelir.
        /// </summary>
        public event ReceivedEventHandler Received;

        /// <summary>
        /// Hata meydana geldiğinde tetiklenir.
        /// </summary>
        public event SocketErrorEventHandler Error;


        /// <summary>
        /// Belirtilen veri kaynağını, bufferSize ve şifreleme anahtarını kullanarak SocketDataReceiver sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="socket">Veri kaynağı.</param>
        /// <param name="bufferSize">Tampon boyutu.</param>
        /// <param name="cryptoKey">Şifreleme anahtarı.</param>
        public SocketDataReceiver(Socket socket, int bufferSize, string cryptoKey)
        {
            if (socket == null) throw new ArgumentNullException("socket");
            if (bufferSize < 0) throw new ArgumentOutOfRangeException("bufferSize");
            if (cryptoKey == null) throw new ArgumentNullException("cryptoKey");

            _socket = socket;
            _bufferSize = bufferSize;
            _cryptoKey = cryptoKey;
        }


        /// <summary>
        /// Asenkron okumayı başlatır.
        /// </summary>
        public void BeginReceive()
        {
            // Closes any stream left from an interrupted message, so the next frame starts from an
            // empty state.
            if (_memoryStream != null)
                _memoryStream.Close();

            var dataTypeBuffer = new byte[1];
            try
            {
                // The buffer is passed as the async state, so the callback reads the type byte
                // from the same array it asked to have filled.
                _socket.BeginReceive(dataTypeBuffer, 0, dataTypeBuffer.Length, SocketFlags.None, ReceiveDataTypeCallback, dataTypeBuffer);
            }
            catch (Exception e)
            {
                OnError(new SocketErrorEventArgs(e));
            }
        }        

        /// <summary>
        /// BeginReceive veri tipi alma işlemi sonrasında bu metot çağırılır.
        /// </summary>
        /// <param name="ar">Asenkron işlemin durumu.</param>
        private void ReceiveDataTypeCallback(IAsyncResult ar)
        {
            byte[] buffer = (byte[])ar.AsyncState;
            int size = 0;
            try
            {
                size = _socket.EndReceive(ar);
            }
            catch (Exception e)
            {
                OnError(new SocketErrorEventArgs(e));
                return;
            }

            // A zero-byte completion means the peer closed the connection. It is reported as
            // ConnectionReset, so listeners handle it like any other lost connection.
            if (size == 0) // Karşı taraf bağlantıyı kapattı
            {
                OnError(new SocketErrorEventArgs(new SocketException((int)SocketError.ConnectionReset)));
                return;
            }

            SocketDataType dataType = (SocketDataType)buffer[0];
            switch (dataType)
            {
                // A ping has no body, so the chain just waits for the next type byte. Pings never
                // raise Receiving or Received.
                case SocketDataType.Ping:
                    BeginReceive();
                    break;

                case SocketDataType.Data:
                    // A capacity of 4 records how many length bytes are expected; the size
                    // callback compares it with Length.
                    _memoryStream = new MemoryStream(4); // 32 Bit boyut bilgisi alınıyor
                    buffer = new byte[4]; // 32 Bit boyut bilgisi alınıyor
                    try
                    {
                        _socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ReceiveDataSizeCallback, buffer);
                    }
                    catch (Exception e)
                    {
                        OnError(new SocketErrorEventArgs(e));
                    }
                    break;

                default:
                    // An unknown type byte leaves no way to tell where the next frame starts, so
                    // the chain stops and starts no further reads.
                    OnError(new SocketErrorEventArgs(new InvalidDataException()));
                    break;
            }
        }

        /// <summary>
        /// BeginReceive boyut bilgisi alma işlemi sonrasında bu metot çağırılır.
        /// </summary>
        /// <param name="ar">Asenkron işlemin durumu.</param>
        private void ReceiveDataSizeCallback(IAsyncResult ar)
        {
            byte[] dataSizeBuf = (byte[])ar.AsyncState;
            int size = 0;
            try
            {
                size = _socket.EndReceive(ar);
            }
            catch (Exception e)
            {
                OnError(new SocketErrorEventArgs(e));
                return;
            }

            if (size == 0) // Karşı taraf bağlantıyı kapattı
            {
                OnError(new SocketErrorEventArgs(new SocketException((int)SocketError.ConnectionReset)));
                return;
            }

            // The length can arrive in pieces. Example: 3 bytes arrive first, Length becomes 3,
            // and the else branch asks for 4 − 3 = 1 more byte into the start of the same array.
            _memoryStream.Write(dataSizeBuf, 0, size);

            // This works because MemoryStream(4) fixes Capacity at 4, and at most four bytes are
            // written before the condition becomes true.
            if (_memoryStream.Capacity == _memoryStream.Length)
            {
                int dataSize = BitConverter.ToInt32(_memoryStream.ToArray(), 0);
                _memoryStream.Close();

                // A negative length cannot be a size, so it is treated as corrupt data and the
                // chain ends.
                if (dataSize < 0)
                {
                    _memoryStream = null;
                    OnError(new SocketErrorEventArgs(new InvalidDataException()));
                    return;
                }

                _dataSize = dataSize;
                _memoryStream = new MemoryStream(); // Akış, veri geldikçe büyür; alınacak veri boyutu _dataSize içinde tutulur.
                // Each read is capped at the buffer size. Example: a 5000-byte payload with a
                // 2048-byte buffer is requested as 2048, 2048 and 904 bytes, though the socket may
                // return fewer per call.
                dataSizeBuf = new byte[Math.Min(dataSize, _bufferSize)];
                try
                {
                    _socket.BeginReceive(dataSizeBuf, 0, dataSizeBuf.Length, SocketFlags.None, ReceiveDataCallback, dataSizeBuf);
                }
                catch (Exception e)
                {
                    OnError(new SocketErrorEventArgs(e));
                }
            }
            else
            {
                int newLength = (int)(_memoryStream.Capacity - _memoryStream.Length);
                try
                {
                    _socket.BeginReceive(dataSizeBuf, 0, newLength, SocketFlags.None, ReceiveDataSizeCallback, dataSizeBuf);
                }
                catch (Exception e)
                {
                    OnError(new SocketErrorEventArgs(e));
                }
            }
        }

        /// <summary>
        /// BeginReceiveT veri alma işlemi sonrasında bu metot çağırılır.
        /// </summary>
        /// <param name="ar">Asenkron işlemin durumu.</param>
        private void ReceiveDataCallback(IAsyncResult ar)
        {
            byte[] recBuf = (byte[])ar.AsyncState;
            int size = 0;
            try
            {
                size = _socket.EndReceive(ar);
            }
            catch (Exception e)
            {
                OnError(new SocketErrorEventArgs(e));
                return;
            }

            if (size == 0) // Karşı taraf bağlantıyı kapattı
            {
                OnError(new SocketErrorEventArgs(new SocketException((int)SocketError.ConnectionReset)));
                return;
            }

            _memoryStream.Write(recBuf, 0, size);
            // Progress is reported after every chunk, with the received size taken from the
            // stream's length.
            OnReceiving();

            if (_memoryStream.Length == _dataSize)
            {
                // Received is raised before the stream is closed, because OnReceived decodes the
                // stream's contents.
                OnReceived();
                _memoryStream.Close();
                _memoryStream = null;
                // The next message is requested only after Received handlers return. Handlers
                // therefore run on the receive callback thread, and a slow handler delays the next
                // read.
                BeginReceive();
            }
            else
            {
                int newBufferSize = (int)(_dataSize - _memoryStream.Length);
                try
                {
                    // The min stops the last read of a payload from consuming bytes that belong to
                    // the next frame.
                    _socket.BeginReceive(recBuf, 0, Math.Min(newBufferSize, recBuf.Length), SocketFlags.None, ReceiveDataCallback, recBuf);
                }
                catch (Exception e)
                {
                    OnError(new SocketErrorEventArgs(e));
                }
            }
        }


        /// <summary>
        /// Veriyi alır.
        /// </summary>
        /// <returns>Alınan veri.</returns>
        public string Receive()
        {
            SocketDataType dataType = (SocketDataType)Receive(1)[0];
            // Ping bytes and other non-data type bytes are consumed and skipped. Only a data type
            // byte starts a message.
            while (dataType != SocketDataType.Data) // Veri almak için veri dışındakiler işlenmiyor
                dataType = (SocketDataType)Receive(1)[0];


            // Uses the same length format as the asynchronous path: four bytes in machine byte
            // order, as written by SocketUtils.ConvertToBytes. A negative value makes the private
            // Receive throw.
            int length = BitConverter.ToInt32(Receive(4), 0);
            byte[] buffer = Receive(length);

            using (MemoryStream ms = new MemoryStream(buffer))
            {
                return SocketUtils.ConvertToString(ms, _cryptoKey);
            }
        }


        /// <summary>
        /// Belirtilen byte boyutunda veri alır.
        /// </summary>
        /// <param name="length">Byte boyutu.</param>
        /// <returns>Alınan veri.</returns>
        private byte[] Receive(int length)
        {
            // A length of zero returns an empty array without touching the socket.
            if (length < 0) throw new ArgumentOutOfRangeException("length");

            var buffer = new byte[_bufferSize];
            int total = 0;
            using (MemoryStream ms = new MemoryStream())
            {
                while (total != length)
                {
                    int newLength = length - total; // Alınıcak yeni length
                    // Socket.Receive may return fewer bytes than asked for. The loop keeps
                    // requesting length − total, at most _bufferSize each time.
                    int receiveLength = _socket.Receive(buffer, 0, Math.Min(newLength, _bufferSize), SocketFlags.None);
                    // Without this check, a closed peer would keep the loop spinning on zero-byte
                    // reads.
                    if (receiveLength == 0) throw new SocketException((int)SocketError.ConnectionReset); // Karşı taraf bağlantıyı kapattı
                    total += receiveLength;
                    ms.Write(buffer, 0, receiveLength);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Veri alma olayı tetiklenmesi gerektiğinde bu metot çağırılır.
        /// </summary>
        protected virtual void OnReceiving()
        {
            int totalSize = _dataSize;
            // Both values come from the message in progress, so this must run only while
            // _memoryStream holds the payload.
            int receivedSize = (int)_memoryStream.Length;
            if (Receiving != null)
                Receiving(this, new ReceivingEventArgs(totalSize, receivedSize));
        }

        /// <summary>
        /// Tüm veri alındığı zaman bu metot çağırılır.
        /// </summary>
        protected virtual void OnReceived()
        {
            // ConvertToString rewinds the stream and decodes all of it, so this is called only
            // once the payload is complete.
            string data = SocketUtils.ConvertToString(_memoryStream, _cryptoKey);
            if (Received != null)
                Received(this, new ReceivedEventArgs(data));
        }

        /// <summary>
        /// Hata meydana geldiğinde bu metot çağırılır.
        /// </summary>
        /// <param name="e">Olayla ilgili veri.</param>
        protected virtual void OnError(SocketErrorEventArgs e)
        {
            if (Error != null)
                Error(this, e);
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
                // Only the message stream is released here. The socket belongs to the caller and
                // stays open.
                if (_memoryStream != null)
                {
                    _memoryStream.Close();
                    _memoryStream = null;
                }
            }
        }

        #endregion
    }
}
