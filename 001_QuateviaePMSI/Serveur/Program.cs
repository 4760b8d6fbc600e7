/*
 * Starts the server program: enables visual styles, then runs the server interface form until it
 * closes.
 */
using System;
using System.Windows.Forms;
using Quatevia.ePMSI.UI;

namespace Quatevia.ePMSI.Serveur
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ServerInterfaceForm());
        }
    }
}
