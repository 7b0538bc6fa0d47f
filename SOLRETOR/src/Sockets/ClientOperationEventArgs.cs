/*
 * Carries the client involved in a connect or disconnect event. ServerSocket raises it after
 * accepting a client and after closing one. A null client is rejected at construction.
 */
using System;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// İstemci oluşturma olayı.
    /// </summary>
    public class ClientOperationEventArgs : EventArgs
    {
        /// <summary>
        /// Olaya ait istemci.
        /// </summary>
        public Client Client { get; private set; }

        /// <summary>
        /// Belirtilen istemciyi kullanarak ClientOperationEventArgs sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="client">Olaya ait istemci.</param>
        public ClientOperationEventArgs(Client client)
        {
            if (client == null) throw new ArgumentNullException("client");

            Client = client;
        }
    }
}
