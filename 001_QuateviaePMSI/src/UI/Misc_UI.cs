using System;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    #region Delegates
    /// <summary>
    /// Takes no arguments and returns nothing, so any parameterless void method fits.
    /// </summary>
    public delegate void SimpleMethodDelegate(); //type de méthode passée en paramètre
    #endregion

    /// <summary>
    /// Boîtes de message de l'application, avec le titre de la fenêtre appelante.
    /// </summary>
    public static class MessageAffiche
    {
        public static void MessageInfo(string title, string text)
        {
            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void MessageWarning(string title, string text)
        {
            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void MessageError(string title, string text)
        {
            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Oui/Non : vrai quand l'utilisateur répond Oui.</summary>
        public static bool MessageAsk(string title, string text)
        {
            return MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>Affiche le message en info-bulle sur le contrôle concerné.</summary>
        public static void MesssageToolTip(string title, string text, Control control)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.IsBalloon = true;
            toolTip.ToolTipIcon = ToolTipIcon.Warning;
            toolTip.ToolTipTitle = title;
            toolTip.Show(text, control, control.Width / 2, control.Height / 2, 5000);
        }
    }

    /// <summary>
    /// Saisie invalide : porte le contrôle à corriger.
    /// </summary>
    public class InputControlException : Exception
    {
        private Control inputControl;

        public InputControlException(string message, Control inputControl)
            : base(message)
        {
            this.inputControl = inputControl;
        }

        public Control InputControl { get { return this.inputControl; } }
    }
}
