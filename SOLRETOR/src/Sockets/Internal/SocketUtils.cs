/*
 * Converts strings to and from the wire format shared by the socket classes, and sends frames on a
 * socket. Outgoing text is UTF-8 encoded, compressed with GZip and encrypted with Rijndael under
 * the UTF-8 bytes of the key. It is then prefixed with a data type byte and a four-byte length.
 * ConvertToString reverses these steps on a payload whose header has already been read.
 */
using SOLRETOR.Compression;
using SOLRETOR.Cryptography;

using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SOLRETOR.Sockets.Internal
{
    class SocketUtils
    {
        public static readonly Encoding ENCODING = Encoding.UTF8;

        public static string ConvertToString(MemoryStream stream, string cryptoKey)
        {
            // MemoryStream.ToArray copies the whole buffer whatever the Position is. The reset
            // only leaves the stream at its start for any later reader.
            stream.Position = 0;
            Rijndael rijndael = new Rijndael();
            byte[] buffer = rijndael.Decrypt(stream.ToArray(), ENCODING.GetBytes(cryptoKey));

            GZip gZip = new GZip();
            return ENCODING.GetString(gZip.Decompress(buffer));
        }

        /// <summary>
        /// Byte dizisine dönüştürür.
        /// </summary>
        /// <param name="data">Dönüştürülecek veri.</param>
        /// <param name="cryptoKey">Şifreleme anahtarı.</param>
        /// <returns>Dönüştürme sonucu.</returns>
        public static byte[] ConvertToBytes(string data, string cryptoKey)
        {
            byte[] buffer = ENCODING.GetBytes(data);
            GZip gZip = new GZip();
            buffer = gZip.Compress(buffer);

            Rijndael rijndael = new Rijndael();
            buffer = rijndael.Encrypt(buffer, ENCODING.GetBytes(cryptoKey));

            // The length counts only the encrypted payload, not the five header bytes. Example: a
            // 32-byte encrypted payload gives a 37-byte frame made of the type byte, four length
            // bytes and the 32 bytes.
            byte[] lengthBuffer = BitConverter.GetBytes(buffer.Length);

            byte[] newBuffer = new byte[1 + lengthBuffer.Length + buffer.Length];
            newBuffer[0] = (byte)SocketDataType.Data;
            Array.Copy(lengthBuffer, 0, newBuffer, 1, lengthBuffer.Length);
            Array.Copy(buffer, 0, newBuffer, 1 + lengthBuffer.Length, buffer.Length);
            return newBuffer;
        }

        /// <summary>
        /// Belirtilen soket ile belirtilen veriyi gönderir.
        /// </summary>
        /// <param name="socket">Veri gönderilecek soket.</param>
        /// <param name="data">Gönderilecek veri.</param>
        /// <param name="cryptoKey">Şifreleme anahtarı.</param>
        public static void Send(Socket socket, string data, string cryptoKey)
        {
            if (socket == null) throw new ArgumentNullException("socket");
            if (data == null) throw new ArgumentNullException("data");
            if (cryptoKey == null) throw new ArgumentNullException("cryptoKey");

            byte[] buffer = ConvertToBytes(data, cryptoKey);
            socket.Send(buffer);
        }

        /// <summary>
        /// Belirtilen soket ile belirtilen kodu gönderir.
        /// </summary>
        /// <param name="socket">Veri kodu gönderilecek soket.</param>
        /// <param name="code">Gönderilecek kod.</param>
        public static void SendCode(Socket socket, SocketDataType code)
        {
            if (socket == null) throw new ArgumentNullException("socket");
            // Only the low byte of the code is sent, matching the single type byte the receiver
            // reads.
            if (code < 0) throw new ArgumentOutOfRangeException("code");

            byte[] buffer = new byte[] { (byte)code };
            socket.Send(buffer);
        }
    }
}
