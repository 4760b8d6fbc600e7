using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.IO;

namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Progression manager
    /// </summary>
    public partial class ClientProgressionForm
    {
        #region Private fields

        /// <summary>
        /// Cancel has been required?
        /// </summary>
        private bool _CancelNeeded = false;

        /// <summary>
        /// The work is finished?
        /// </summary>
        private bool _Terminated = false;

        /// <summary>
        /// Page loaded in the browser?
        /// </summary>
        private bool _LoadOK = false;

        #endregion

        #region Private methods

        /// <summary>
        /// Size list
        /// </summary>
        private void DoResize()
        {
            // Invoke makes the column resize run on the UI thread; it needs a created handle, so
            // a resize raised by the layout before the form is loaded waits for the Load call.
            if (this.IsHandleCreated)
                this.Invoke(new SimpleMethodDelegate(DoResizeColumn));
        }

        /// <summary>
        /// Size the message column
        /// </summary>
        private void DoResizeColumn()
        {
            // Leaves 24 pixels for the border and vertical scroll bar; a 689-pixel list gives a
            // 665-pixel column.
            m_ListMessages.Columns[0].Width = m_ListMessages.Width - 24;
        }

        /// <summary>
        /// Recreate the complete list of message
        /// </summary>
        private void DoUpdateListComplete()
        {
            StringBuilder strHtml = new StringBuilder();

            // MultiSelect is false, so this holds at most one item; with nothing selected the
            // browser is given an empty document.
            foreach (ListViewItem item in m_ListMessages.SelectedItems)
            {
                // Items without HTML details get an empty Tag so the Trim below does not fail on
                // null.
                if (item.Tag == null)
                    item.Tag = "";
                strHtml.Append(item.Tag.ToString().Trim(new char[] { '\n', '\r', ' ' }));
                strHtml.Append("<br />");
            }

            // Navigation must be allowed for the DocumentText assignment to load and raise
            // Navigated, which sets _LoadOK.
            m_WebBrowser.AllowNavigation = true;
            m_WebBrowser.DocumentText = strHtml.ToString();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Cancel has been required?
        /// </summary>
        public Boolean CancelNeeded
        {
            get { return _CancelNeeded; }
        }

        /// <summary>
        /// The wor is finished?
        /// </summary>
        public Boolean Terminated
        {
            get { return _Terminated; }
            set
            {
                _Terminated = value;
                // The Cancel button doubles as Close once work ends; saving is only enabled then,
                // so the report holds the full message list.
                m_ButtonCancel.Text = (_Terminated) ? "Fermer" : "Annuler";
                m_ButtonSave.Enabled = _Terminated;
            }
        }

        #endregion

        #region Listeners

        /// <summary>
        /// Created form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_Form_OnLoad(object sender, System.EventArgs e)
        {
            // The save dialog is built at load time, so the Save button depends on Load having run
            // first.
            saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.DefaultExt = "htm";
            saveFileDialog1.CheckPathExists = true;
            saveFileDialog1.Filter = "Fichier Web (*.htm)|*.htm;*html|Tous les fichiers (*.*)|*.*";
            saveFileDialog1.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            saveFileDialog1.Title = "Sauvegarder la liste des erreurs";
            
            // Init
            Terminated = false;

            // Update
            DoResize();
        }

        /// <summary>
        /// Cancel the work in progress
        /// </summary>
        public void Cancel()
        {
            // Display message
            ShowMessage(BasketProgressionType.Information, "Envoi des données annulé", "");

            // Stop the process
            _CancelNeeded = true;
        }

        /// <summary>
        /// Display message to the user
        /// </summary>
        /// <param name="_messageType">Type of message</param>
        /// <param name="_message">Pain text message</param>
        /// <param name="_html">Less formated message</param>
        public void ShowMessage(BasketProgressionType _messageType, String _message, String _html)
        {
            ListViewItem nvLin = new ListViewItem();
            // Newlines become spaces so each message fits on one list row; the HTML details are
            // kept whole in Tag.
            nvLin.Text = _message.ToString().Replace('\n', ' ');
            nvLin.Tag = _html;
            // Types not listed, such as Information, keep the default list colour.
            switch (_messageType)
            {
                case BasketProgressionType.Error:
                    nvLin.ForeColor = Color.Red;
                    break;
                case BasketProgressionType.Warning:
                    nvLin.ForeColor = Color.Blue;
                    break;
                case BasketProgressionType.Done:
                    nvLin.ForeColor = Color.Blue;
                    break;
            }

            // Adding and selecting run on the UI thread, so ShowMessage may be called from the
            // worker; selecting the new item shows its details at once.
            this.Invoke(new SimpleMethodDelegate(() => { m_ListMessages.Items.Add(nvLin); nvLin.Selected = true; }));
        }

        /// <summary>
        /// Cancel has been required
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ButtonCancel_Click(object sender, System.EventArgs e)
        {
            // The work is finished?
            if (_Terminated)
                this.Close();
            else
                // Work in progress: ask for cancelling
                Cancel();
        }

        /// <summary>
        /// Resize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ListMessages_Resize(object sender, EventArgs e)
        {
            DoResize();
        }

        /// <summary>
        /// Click on save button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ButtonSave_Click(object sender, EventArgs e)
        {
            // Each message is selected in turn and the browser's rendered body is copied after the
            // page loads, so the report holds the HTML as the browser parsed it.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                StringBuilder strResult = new StringBuilder();
                String strHtml = string.Empty;

                // Header
                strResult.AppendLine("<html><head><meta http-equiv=\"content-type\" content=\"text/html;charset=UTF-8\" /></head><body>");
                foreach (ListViewItem item in m_ListMessages.Items)
                {
                    // Reset before selecting so the wait below only ends on the Navigated raised
                    // for this item.
                    _LoadOK = false;

                    // Select the message
                    m_ListMessages.SelectedIndices.Clear();
                    // Changing the selection triggers SelectedIndexChanged, which reloads the
                    // browser with this item's details.
                    m_ListMessages.SelectedIndices.Add(item.Index);

                    // Title
                    strResult.AppendLine("<h2>");
                    strResult.Append(Quatevia.ePMSI.Tools.Library.UpperAndFilterEmphasis(item.Text));
                    strResult.Append("</h2>");

                    // Wait
                    while(!_LoadOK)
                        Application.DoEvents();

                    // An item with empty details adds only its title, with no paragraph.
                    if (m_WebBrowser.Document.Body != null)
                        if ((strHtml = m_WebBrowser.Document.Body.InnerHtml) != String.Empty)
                        {
                            strResult.AppendLine("<p>");
                            strResult.Append(strHtml);
                            strResult.Append("</p>");
                        }
                }
                // Footer
                strResult.AppendLine("</body></html>");

                // Save file
                File.WriteAllText(saveFileDialog1.FileName, strResult.ToString());
                // Opens the saved report with the program registered for its extension.
                Process.Start(saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// User selected a message => update html info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_ListMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // DoUpdateListComplete runs synchronously through Invoke, so the browser reload starts
            // before the save loop begins waiting.
            this.Invoke(new SimpleMethodDelegate(() => { DoUpdateListComplete(); }));
        }

        /// <summary>
        /// Page loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_WebBrowserNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Signals the save loop that the browser holds the newly selected item's details.
            _LoadOK = true;
        }

        /// <summary>
        /// Closing event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Work in progress not terminated? "No" keeps the window open.
            if (!_Terminated)
                e.Cancel = !MessageAffiche.MessageAsk(this.Text, "Le travail en cours n'est pas terminé, les données enregistrées sont vraisemblablement incomplètes. Êtes-vous certain de vouloir fermer ?");
        }

        /// <summary>
        /// Help link clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_LinkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.docs.example/bulletins/2009/bulletin-2009-end-2008.pdf");
        }

        #endregion
    }
}
