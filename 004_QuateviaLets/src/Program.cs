using System;
using System.Windows.Forms;
using Quatevia.Lets.TransMRC.Metier;

namespace Quatevia.Lets
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Init.InitialiserRepTravailSvg();
            Application.Run(new FrmTransMRC());
        }
    }
}
