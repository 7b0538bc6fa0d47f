/*
 * Carries progress for a message arriving from a given client. ServerSocket builds it from the
 * receiver's progress values and adds the client.
 */
using System;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Veri alınırken fırlatılan olayı tutar.
    /// </summary>
    public class ServerDataReceivingEventArgs : EventArgs
    {
        /// <summary>
        /// Veriyi alan istemci
        /// </summary>
        public Client Client { get; private set; }

        /// <summary>
        /// Toplam boyut
        /// </summary>
        public int TotalSize { get; private set; }

        /// <summary>
        /// Alınan boyut
        /// </summary>
        public int ReceivedSize { get; private set; }

        /// <summary>
        /// Yüzdesel boyut
        /// </summary>
        public int Percent { get; private set; }


        /// <summary>
        /// Belirtilen istemci ve veri boyutlarını kullanarak ServerDataReceivingEventArgs sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="client">Veriyi alan istemci.</param>
        /// <param name="totalSize">Toplam boyut.</param>
        /// <param name="receivedSize">Alınan boyut.</param>
        public ServerDataReceivingEventArgs(Client client, int totalSize, int receivedSize)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (totalSize < 0) throw new ArgumentOutOfRangeException("totalSize");
            if (receivedSize < 0) throw new ArgumentOutOfRangeException("receivedSize");

            Client = client;
            TotalSize = totalSize;
            ReceivedSize = receivedSize;

            // Unlike ReceivingEventArgs, a zero total gives 0 here rather than 100, and
            // receivedSize is not checked against the total. Otherwise the ratio is truncated:
            // 2048 of 5000 bytes gives 40.96, stored as 40.
            if (totalSize == 0)
                Percent = 0;
            else
                Percent = (int)(((double)receivedSize / totalSize) * 100);
        }
    }
}
