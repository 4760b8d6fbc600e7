using System.Collections.Generic;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI.Forms
{
    /// <summary>
    /// Registre des fenêtres ouvertes de l'application : une fenêtre y entre à sa création et en
    /// sort à sa fermeture.
    /// </summary>
    public static class FormCollection
    {
        private static readonly List<Form> openForms = new List<Form>();

        public static void HandleForm(Form form)
        {
            lock (openForms)
                openForms.Add(form);
            form.FormClosed += (sender, e) => { lock (openForms) openForms.Remove(form); };
        }
    }
}
