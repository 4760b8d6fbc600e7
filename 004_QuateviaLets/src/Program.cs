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
            Application.EnableVisualStyles();
            Init.InitialiserRepTravailSvg();
            // What .NET Framework does with an error left unhandled in a window's handler; Mono would quit.
            Application.ThreadException += (sender, e) =>
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
                    Application.Exit();
            };
            Application.Run(new FrmTransMRC());
        }
    }
}
