// Plain stand-in for the maker's licence record: only the serial number, computed from this machine's name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace SolretorSystem
{
    /// <summary>
    /// Program lisansı bilgisi.
    /// </summary>
    public class SolretorProgramLisans
    {
        /// <summary>
        /// Bu makineye ait seri numarası.
        /// </summary>
        public string SeriNo { get; private set; }

        public SolretorProgramLisans()
        {
            using (SHA1 sha = SHA1.Create())
            {
                string hex = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)), 0, 8).Replace("-", "");
                SeriNo = hex.Substring(0, 4) + "-" + hex.Substring(4, 4) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4);
            }
        }
    }
}
