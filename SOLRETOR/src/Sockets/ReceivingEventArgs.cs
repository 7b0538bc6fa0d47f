/*
 * Carries progress for a message being received. The whole-number percentage is computed once, at
 * construction, from the total and received byte counts.
 */
using System;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Veri alınırken fırlatılan olayı tutar.
    /// </summary>
    public class ReceivingEventArgs : EventArgs
    {
        /// <summary>
        /// Toplam boyut.
        /// </summary>
        public int TotalSize { get; private set; }

        /// <summary>
        /// Alınan boyut.
        /// </summary>
        public int ReceivedSize { get; private set; }

        /// <summary>
        /// Yüzdesel boyut.
        /// </summary>
        public int Percent { get; private set; }


        /// <summary>
        /// Belirtilen veri boyutlarını kullanarak ReceivingEventArgs sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="totalSize">Toplam boyut.</param>
        /// <param name="receivedSize">Alınan boyut.</param>
        public ReceivingEventArgs(int totalSize, int receivedSize)
        {
            if (totalSize < 0) throw new ArgumentOutOfRangeException("totalSize");
            if (receivedSize < 0) throw new ArgumentOutOfRangeException("receivedSize");
            // The received count may not exceed the total, so Percent always stays between 0 and
            // 100.
            if (totalSize < receivedSize) throw new ArgumentOutOfRangeException("receivedSize");

            TotalSize = totalSize;
            ReceivedSize = receivedSize;

            // A zero-byte message counts as fully received. Otherwise the percentage is truncated,
            // not rounded: 1500 of 4000 bytes gives 37.5, stored as 37.
            if (totalSize == 0)
                Percent = 100;
            else
                Percent = (int)(((decimal)receivedSize / totalSize) * 100);
        }
    }
}
