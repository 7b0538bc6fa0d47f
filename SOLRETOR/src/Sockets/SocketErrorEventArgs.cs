/*
 * Carries the exception behind a receive failure. SocketDataReceiver raises it with socket errors,
 * with a ConnectionReset SocketException when the peer closes, and with InvalidDataException for
 * bad frames. A null exception is rejected.
 */
using System;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Soket hatası oluştuğunda alınan özel durumlar.
    /// </summary>
    public class SocketErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Olay ile ilgili hata.
        /// </summary>
        public Exception Exception { get; private set; }


        /// <summary>
        /// Belirtilen özel durumu kullanarak SocketErrorEventArgs sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="exception">Olay ile ilgili hata.</param>
        public SocketErrorEventArgs(Exception exception)
        {
            if (exception == null) throw new ArgumentNullException("exception");

            Exception = exception;
        }
    }
}
