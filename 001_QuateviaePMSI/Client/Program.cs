/*
 * Starts the client program: enables visual styles, then runs the client interface form until it
 * closes.
 */
using System;
using System.Windows.Forms;
using Quatevia.ePMSI.UI;

namespace Quatevia.ePMSI.Client
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ClientInterfaceForm());
        }
    }
}
