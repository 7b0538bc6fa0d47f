using System;
using System.Windows.Forms;
using SolretorSystem;

namespace SOLRETOR.ERAPOR.WS.UI.WinForm
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Main(new LisansServisi()));
        }
    }
}
