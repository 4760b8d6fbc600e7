using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Client interface form
    /// </summary>
    public partial class ClientInterfaceForm : System.Windows.Forms.Form
    {
        #region Constructor

        /// <summary>
        /// The form is passed to Forms.FormCollection.HandleForm before InitializeComponent, so it
        /// is registered while its controls are still uncreated.
        /// </summary>
        public ClientInterfaceForm()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            Forms.FormCollection.HandleForm(this);
            InitializeComponent();
        }

        #endregion
    }
}
