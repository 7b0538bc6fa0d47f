/*
 * Collects a known number of bytes into a memory stream, in chunks no larger than a maximum buffer
 * size. The caller first calls Start with the total size. It then repeatedly fills Buffer with up
 * to MinOfRemaininAndBufferSize bytes from some source and calls Write with the count actually
 * filled, until IsFnished. ToArray or ToInt32 then returns the result. The size properties need
 * Start to have run; before that, or after Close, they throw InvalidOperationException.
 */
using System;
using System.IO;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Bayt dizisi yazıcı.
    /// </summary>
    public class DataWriter : IDisposable
    {
        /// <summary>
        /// Caps the length of Buffer. Start makes Buffer the smaller of this value and the data
        /// size.
        /// </summary>
        private int _maxBufferSize;

        internal MemoryStream Stream;

        /// <summary>
        /// Alınan veri boyutunu alır.
        /// </summary>
        public int ReceivedDataSize
        {
            get
            {
                if (Stream == null) throw new InvalidOperationException("The writer not started.");
                return (int)Stream.Length;
            }
        }

        /// <summary>
        /// Remaining ve BufferSize değerlerinin minimum değerini alır.
        /// </summary>
        public int MinOfRemaininAndBufferSize
        {
            get
            {
                if (Stream == null) throw new InvalidOperationException("The writer not started.");
                // Size of the next read into Buffer. Example: with a 2048 maximum and 5000 bytes
                // of data it gives 2048, 2048, then 904 once 4096 bytes are written.
                return Math.Min(_maxBufferSize, Remaining);
            }
        }

        /// <summary>
        /// Yazılacak bayt miktarını alır.
        /// </summary>
        public int Remaining
        {
            get
            {
                if (Stream == null) throw new InvalidOperationException("The writer not started.");
                // DataSize minus the bytes written so far. Write rejects any count that would push
                // this below zero.
                return DataSize - (int)Stream.Length;
            }
        }

        /// <summary>
        /// Yazma bitti mi?
        /// </summary>
        public bool IsFnished
        {
            get
            {
                if (Stream == null) throw new InvalidOperationException("The writer not started.");
                // True as soon as exactly DataSize bytes are written. With a data size of 0 it is
                // true straight after Start.
                return Stream.Length == DataSize;
            }
        }

        /// <summary>
        /// Buffer alır.
        /// </summary>
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// Veri boyutunu alır.
        /// </summary>
        internal int DataSize { get; private set; }


        /// <summary>
        /// Belirtilen en fazla tampon boyutunu kullanarak DataWriter sınıfının yeni bir örneğini oluşturur.
        /// </summary>
        /// <param name="maxBufferSize">Alma ve gerekliyse veri bayt birimi gönderme boyutu. Bu bayt , sokete aktarılır ve sokettan bayt cinsinden bilgi alınır. Bundan sonra bilgiler 1 MB'dan büyükse 1 MB' a kadar alınıyor</param>
        public DataWriter(int maxBufferSize)
        {
            if (maxBufferSize < 0) throw new ArgumentOutOfRangeException("maxBufferSize");

            _maxBufferSize = maxBufferSize;
        }


        /// <summary>
        /// Yazıcıyı başlatır ve veri boyutunu ayarlar.
        /// </summary>
        /// <param name="dataSize">Yazılacak veri boyutu.</param>
        public void Start(int dataSize)
        {
            if (dataSize < 0) throw new ArgumentOutOfRangeException("dataSize");

            // Restarting discards any bytes already written and replaces Buffer.
            if (Stream != null)
            {
                Close();
            }

            Buffer = new byte[Math.Min(_maxBufferSize, dataSize)];
            // The capacity is only a starting size. Remaining and IsFnished compare Length, not
            // Capacity.
            Stream = new MemoryStream(dataSize);
            DataSize = dataSize;
        }

        /// <summary>
        /// Bir DataWriter nesnesinde geçerli konumuna okunan bayt dizisi yazar ve konum verir tarafından aktarılan bayt sayısına göre gelişir.
        /// </summary>
        /// <param name="count">Geçerli akış için yazılacak bayt sayısı.</param>
        public void Write(int count)
        {
            if (Stream == null) throw new InvalidOperationException("You must start the writer before.");
            if (Stream.Length + count > DataSize) throw new ArgumentOutOfRangeException("count");

            // Copies the first count bytes of Buffer, so the caller must have filled them.
            // MemoryStream.Write throws if count is negative or larger than Buffer.
            Stream.Write(Buffer, 0, count);
        }

        /// <summary>
        /// Geçerli yaratılmış akım ve ilişkili kaynaklarını serbest bırakır.
        /// Bu metot, Akış in Dispose aslında disposing parametresi true bu şekilde çağırır.
        /// </summary>
        public void Close()
        {
            if (Stream != null)
            {
                Stream.Close();
                Stream = null;
            }
            // Clearing Buffer makes ToInt32 and ToArray report the writer as not started.
            if (Buffer != null) Buffer = null;
        }

        /// <summary>
        /// Byte dizisini Int32'ye dönüştürür.
        /// </summary>
        /// <returns>Atama sonucu.</returns>
        public int ToInt32()
        {
            if (Buffer == null) throw new InvalidOperationException("Writer has not started.");
            if (!IsFnished) throw new InvalidOperationException("Writing is not fnished.");
            // Reads the first four bytes in the machine's byte order. With fewer than four bytes
            // BitConverter throws, and any bytes after the first four are ignored.
            return BitConverter.ToInt32(Stream.ToArray(), 0);
        }

        /// <summary>
        /// Dizinin içerdiği verileri kopyalar.
        /// </summary>
        /// <returns>Bu örneğin MemoryStream verileriyle atamanın sonucu.</returns>
        public byte[] ToArray()
        {
            if (Buffer == null) throw new InvalidOperationException("Writer has not started.");

            if (!IsFnished) throw new InvalidOperationException("Writing is not fnished.");
            // MemoryStream.ToArray returns a copy, so later changes to the writer do not alter the
            // returned array.
            return Stream.ToArray();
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
                Close();
            }
        }

        #endregion
    }
}
