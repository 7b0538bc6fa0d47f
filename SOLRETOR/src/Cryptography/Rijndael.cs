using System.IO;
using System.Security.Cryptography;

namespace SOLRETOR.Cryptography
{
    /// <summary>
    /// Rijndael (AES) ile şifreleme ve şifre çözme işlemlerini yapar.
    /// Anahtar her uzunlukta olabilir; AES anahtarı ondan SHA-256 ile türetilir.
    /// Her şifreli verinin başında rastgele üretilmiş IV bulunur.
    /// </summary>
    public class Rijndael
    {
        /// <summary>
        /// Verilen veriyi verilen anahtarla şifreler.
        /// </summary>
        /// <param name="data">Şifrelenecek veri.</param>
        /// <param name="key">Şifreleme anahtarı.</param>
        /// <returns>IV ve şifreli veri.</returns>
        public byte[] Encrypt(byte[] data, byte[] key)
        {
            using (Aes aes = CreateAes(key))
            using (MemoryStream output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Verilen şifreli veriyi verilen anahtarla çözer.
        /// </summary>
        /// <param name="data">IV ve şifreli veri.</param>
        /// <param name="key">Şifreleme anahtarı.</param>
        /// <returns>Çözülmüş veri.</returns>
        public byte[] Decrypt(byte[] data, byte[] key)
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                if (data.Length < iv.Length) throw new CryptographicException("Şifreli veri eksik.");
                System.Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                }
            }
        }

        private static Aes CreateAes(byte[] key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(key);
            }
            return aes;
        }
    }
}
