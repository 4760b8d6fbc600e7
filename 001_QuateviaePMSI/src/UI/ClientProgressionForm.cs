using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Progression manager
    /// </summary>
    public partial class ClientProgressionForm : System.Windows.Forms.Form
    {
        #region Constructor

        public ClientProgressionForm()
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
