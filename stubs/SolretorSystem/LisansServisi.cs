// Plain stand-in for the maker's licence service: it holds no licence key and grants nothing.
// It only shows what the program calls: the licence box and the machine's serial number.
using System.Reflection;
using System.Windows.Forms;

namespace SolretorSystem
{
    /// <summary>
    /// Lisans servisi yerine geçen sınıf; lisans tutmaz.
    /// </summary>
    public class LisansServisi
    {
        /// <summary>
        /// Bu makineye ait program lisansı bilgisi.
        /// </summary>
        public SolretorProgramLisans SolretorProgramLisans { get; private set; }

        public LisansServisi()
        {
            SolretorProgramLisans = new SolretorProgramLisans();
        }

        /// <summary>
        /// Lisans bilgisini gösterir.
        /// </summary>
        public void Hakkinda()
        {
            string program = Assembly.GetEntryAssembly()?.GetName().Name ?? Application.ProductName;
            MessageBox.Show(program + "\n\nSeri No: " + SolretorProgramLisans.SeriNo + "\n\nLisans bulunmuyor.",
                "Lisans", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
