using System.IO;
using System.IO.Compression;

namespace SOLRETOR.Compression
{
    /// <summary>
    /// GZip biçiminde sıkıştırma ve açma işlemlerini yapar.
    /// </summary>
    public class GZip
    {
        /// <summary>
        /// Verilen veriyi sıkıştırır.
        /// </summary>
        /// <param name="data">Sıkıştırılacak veri.</param>
        /// <returns>Sıkıştırılmış veri.</returns>
        public byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Sıkıştırılmış veriyi açar.
        /// </summary>
        /// <param name="data">Sıkıştırılmış veri.</param>
        /// <returns>Açılmış veri.</returns>
        public byte[] Decompress(byte[] data)
        {
            using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
