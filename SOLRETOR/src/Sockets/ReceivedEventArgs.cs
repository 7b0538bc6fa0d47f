/*
 * Carries the decoded text of one complete message to Received handlers. The receiver creates it
 * after decrypting and decompressing the payload. Null text is rejected.
 */
using System;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Veri alınan bilgileri tutar.
    /// </summary> 
    public class ReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Alınan veri.
        /// </summary>
        public string Data { get; private set; }


        /// <summary>
        /// Belirtilen alınan veriyi kullanarak ReceivedEventArgs sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="data">Alınan veri.</param>
        public ReceivedEventArgs(string data)
        {
            if (data == null) throw new ArgumentNullException("data");

            Data = data;
        }
    }
}
