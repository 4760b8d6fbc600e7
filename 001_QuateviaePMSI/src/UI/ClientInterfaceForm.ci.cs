using System;
using System.Windows.Forms;
using System.Reflection;

namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Client interface form
    /// </summary>
    public partial class ClientInterfaceForm : System.Windows.Forms.Form
    {
        #region Private fields

        /// <summary>
        /// State of SHIFT key
        /// </summary>
        private bool _IsShiftPressed = false;

        /// <summary>
        /// State of CONTROL key
        /// </summary>
        private bool _IsControlPressed = false;

        /// <summary>
        /// State of ALT key
        /// </summary>
        private bool _IsAltPressed = false;

        #endregion

        #region Events listeners

        /// <summary>
        /// Load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClientInterface_Load(object sender, System.EventArgs e)
        {
            // Designer-mode loads skip the entry-assembly lookup, which the form designer process
            // does not provide here, so the title stays as designed.
            if (!this.DesignMode)
            {
                Version version = Assembly.GetEntryAssembly().GetName().Version;
                this.Text = this.Text + "v" + version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString();
                // Below 16 bits per pixel the background image is removed, leaving the plain
                // Lavender back colour.
                if (Screen.FromControl(this).BitsPerPixel < 16)
                    this.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Load event of the client interface control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ClientInterface_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Click on close button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ButtonClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// End typing on a key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ClientInterface_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Release a key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ClientInterface_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Clears the modifier flag on release so the combination needs all three keys held at
            // once; KeyPreview on the form routes these keys here before child controls.
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    _IsShiftPressed = false;
                    break;
                case Keys.ControlKey:
                    _IsControlPressed = false;
                    break;
                case Keys.Menu:
                    _IsAltPressed = false;
                    break;
            }
        }

        /// <summary>
        /// Press a key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ClientInterface_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Modifier states are tracked by hand from KeyDown and KeyUp rather than read from
            // e.Modifiers, so a key released while another window has focus leaves its flag set.
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    _IsShiftPressed = true;
                    break;
                case Keys.ControlKey:
                    _IsControlPressed = true;
                    break;
                // Keys.Menu is the Alt key.
                case Keys.Menu:
                    _IsAltPressed = true;
                    break;
            }

            // All keys pressed?
            if (e.KeyCode == Keys.S && _IsShiftPressed && _IsControlPressed && _IsAltPressed)
                MessageAffiche.MessageInfo("Empreinte numérique du panier", Basket.CalculateEpopSigning());
        }
        #endregion
    }
}
