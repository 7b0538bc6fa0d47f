/*
 * Pairs a complete decoded message with the client it came from. ServerSocket builds it from the
 * receiver's Received event, so server handlers can tell which connection sent the text. Neither
 * the client nor the text may be null.
 */
using System;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Alınan veri ile ilgili bilgiyi tutar
    /// </summary> 
    public class ServerDataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Veriyi alan istemci
        /// </summary>
        public Client Client { get; private set; }

        /// <summary>
        /// Alınan veri.
        /// </summary>
        public string Data { get; private set; }


        /// <summary>
        /// İstemci ve alınan veriyi kullanarak ServerDataReceivedEventArgs sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="client">Veriyi alan istemci.</param>
        /// <param name="data">Alınan veri.</param>
        public ServerDataReceivedEventArgs(Client client, string data)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (data == null) throw new ArgumentNullException("data");

            Client = client;
            Data = data;
        }
    }
}
