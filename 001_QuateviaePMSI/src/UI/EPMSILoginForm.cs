/*
 * Shows a modal dialog asking for an e-PMSI login and password. Identify builds it and prefills
 * the login, and it hands back the trimmed login and the raw password only when the user confirms.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Demande l'identifiant et le mot de passe e-PMSI quand la configuration n'en donne pas.
    /// </summary>
    public class EPMSILoginForm : Form
    {
        private Label lblInfo = new Label();
        private TextBox txtLogin = new TextBox();
        private TextBox txtPassword = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public EPMSILoginForm(string info)
        {
            Text = "Identification e-PMSI";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 170);
            lblInfo.SetBounds(12, 10, 336, 40);
            lblInfo.Text = info;
            Label lblLogin = new Label { Text = "Identifiant", Bounds = new Rectangle(12, 60, 100, 20) };
            Label lblPassword = new Label { Text = "Mot de passe", Bounds = new Rectangle(12, 92, 100, 20) };
            txtLogin.SetBounds(120, 58, 228, 20);
            txtPassword.SetBounds(120, 90, 228, 20);
            txtPassword.UseSystemPasswordChar = true;
            btnOk.Text = "Valider";
            btnOk.SetBounds(188, 130, 75, 25);
            btnOk.Click += (sender, e) =>
            {
                // A blank or spaces-only login leaves DialogResult unset, so the modal dialog
                // stays open after the warning.
                if (txtLogin.Text.Trim().Length == 0)
                    MessageAffiche.MessageWarning(Text, "Veuillez saisir votre identifiant e-PMSI.");
                else
                    DialogResult = DialogResult.OK;
            };
            btnCancel.Text = "Annuler";
            btnCancel.SetBounds(273, 130, 75, 25);
            // Setting DialogResult on the button closes the modal form with Cancel on click, with
            // no handler needed.
            btnCancel.DialogResult = DialogResult.Cancel;
            // Enter runs the same login check as clicking Valider; Escape acts as Annuler.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblInfo, lblLogin, txtLogin, lblPassword, txtPassword, btnOk, btnCancel });
        }

        /// <summary>
        /// Fenêtre modale d'identification : faux si l'utilisateur annule.
        /// </summary>
        public static bool Identify(ref string login, ref string password, string info)
        {
            // The using block disposes the form and its controls on every return path, after the
            // text boxes have been read.
            using (EPMSILoginForm form = new EPMSILoginForm(info))
            {
                form.txtLogin.Text = login;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                // The login is trimmed as the OK check did; the password is kept exactly as typed,
                // spaces included. On cancel both ref values are left unchanged.
                login = form.txtLogin.Text.Trim();
                password = form.txtPassword.Text;
                return true;
            }
        }
    }
}
