using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    partial class ClientProgressionForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientProgressionForm));
            m_PanelButtons = new System.Windows.Forms.Panel();
            m_LinkHelp = new System.Windows.Forms.LinkLabel();
            m_ButtonSave = new System.Windows.Forms.Button();
            m_ButtonCancel = new System.Windows.Forms.Button();
            m_SplitContainer = new System.Windows.Forms.SplitContainer();
            m_ListMessages = new System.Windows.Forms.ListView();
            m_ColumnComments = new System.Windows.Forms.ColumnHeader();
            m_WebBrowser = new System.Windows.Forms.WebBrowser();
            m_PanelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(m_SplitContainer)).BeginInit();
            m_SplitContainer.Panel1.SuspendLayout();
            m_SplitContainer.Panel2.SuspendLayout();
            m_SplitContainer.SuspendLayout();
            SuspendLayout();
            //
            // m_PanelButtons
            //
            m_PanelButtons.BackColor = System.Drawing.Color.Transparent;
            m_PanelButtons.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            m_PanelButtons.Controls.Add(m_LinkHelp);
            m_PanelButtons.Controls.Add(m_ButtonSave);
            m_PanelButtons.Controls.Add(m_ButtonCancel);
            m_PanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            m_PanelButtons.Location = new System.Drawing.Point(0, 476);
            m_PanelButtons.Name = "m_PanelButtons";
            m_PanelButtons.Size = new System.Drawing.Size(692, 40);
            m_PanelButtons.TabIndex = 1;
            //
            // m_LinkHelp
            //
            m_LinkHelp.AutoSize = true;
            m_LinkHelp.Location = new System.Drawing.Point(12, 12);
            m_LinkHelp.Name = "m_LinkHelp";
            m_LinkHelp.Size = new System.Drawing.Size(99, 13);
            m_LinkHelp.TabIndex = 2;
            m_LinkHelp.TabStop = true;
            m_LinkHelp.Text = "Besoin d'aide ?...";
            m_LinkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(M_LinkHelp_LinkClicked);
            //
            // m_ButtonSave
            //
            m_ButtonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            m_ButtonSave.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_ButtonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_ButtonSave.Location = new System.Drawing.Point(504, 7);
            m_ButtonSave.Name = "m_ButtonSave";
            m_ButtonSave.Size = new System.Drawing.Size(90, 23);
            m_ButtonSave.TabIndex = 0;
            m_ButtonSave.Text = "Sauvegarder ...";
            m_ButtonSave.UseVisualStyleBackColor = true;
            m_ButtonSave.Click += new System.EventHandler(M_ButtonSave_Click);
            //
            // m_ButtonCancel
            //
            m_ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_ButtonCancel.Location = new System.Drawing.Point(596, 7);
            m_ButtonCancel.Name = "m_ButtonCancel";
            m_ButtonCancel.Size = new System.Drawing.Size(86, 23);
            m_ButtonCancel.TabIndex = 1;
            m_ButtonCancel.Text = "Annuler";
            m_ButtonCancel.UseVisualStyleBackColor = true;
            m_ButtonCancel.Click += new System.EventHandler(M_ButtonCancel_Click);
            //
            // m_SplitContainer
            //
            m_SplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            m_SplitContainer.BackColor = System.Drawing.Color.Transparent;
            m_SplitContainer.Location = new System.Drawing.Point(1, 1);
            m_SplitContainer.Name = "m_SplitContainer";
            m_SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            //
            // m_SplitContainer.Panel1
            //
            m_SplitContainer.Panel1.Controls.Add(m_ListMessages);
            //
            // m_SplitContainer.Panel2
            //
            m_SplitContainer.Panel2.Controls.Add(m_WebBrowser);
            m_SplitContainer.Size = new System.Drawing.Size(689, 473);
            m_SplitContainer.SplitterDistance = 235;
            m_SplitContainer.TabIndex = 0;
            //
            // m_ListMessages
            //
            m_ListMessages.BackgroundImage = global::Quatevia.ePMSI.Properties.Resources.BackColor;
            m_ListMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            m_ColumnComments});
            m_ListMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            m_ListMessages.FullRowSelect = true;
            m_ListMessages.GridLines = true;
            m_ListMessages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            m_ListMessages.HideSelection = false;
            m_ListMessages.Location = new System.Drawing.Point(0, 0);
            m_ListMessages.MultiSelect = false;
            m_ListMessages.Name = "m_ListMessages";
            m_ListMessages.ShowItemToolTips = true;
            m_ListMessages.Size = new System.Drawing.Size(689, 235);
            m_ListMessages.TabIndex = 0;
            m_ListMessages.UseCompatibleStateImageBehavior = false;
            m_ListMessages.View = System.Windows.Forms.View.Details;
            m_ListMessages.SelectedIndexChanged += new System.EventHandler(M_ListMessages_SelectedIndexChanged);
            m_ListMessages.Resize += new System.EventHandler(M_ListMessages_Resize);
            //
            // m_ColumnComments
            //
            m_ColumnComments.Text = "";
            m_ColumnComments.Width = 500;
            //
            // m_WebBrowser
            //
            m_WebBrowser.AllowWebBrowserDrop = false;
            m_WebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            m_WebBrowser.Location = new System.Drawing.Point(0, 0);
            m_WebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            m_WebBrowser.Name = "m_WebBrowser";
            m_WebBrowser.Size = new System.Drawing.Size(689, 234);
            m_WebBrowser.TabIndex = 2;
            m_WebBrowser.WebBrowserShortcutsEnabled = false;
            m_WebBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(M_WebBrowserNavigated);
            //
            // ClientProgressionForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundImage = global::Quatevia.ePMSI.Properties.Resources.BackColor;
            CancelButton = m_ButtonCancel;
            ClientSize = new System.Drawing.Size(692, 516);
            Controls.Add(m_SplitContainer);
            Controls.Add(m_PanelButtons);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MinimizeBox = false;
            Name = "ClientProgressionForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Télétransmission EGORA - Erreurs et avertissements";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(M_Form_FormClosing);
            Load += new System.EventHandler(M_Form_OnLoad);
            m_PanelButtons.ResumeLayout(false);
            m_PanelButtons.PerformLayout();
            m_SplitContainer.Panel1.ResumeLayout(false);
            m_SplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(m_SplitContainer)).EndInit();
            m_SplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private Panel m_PanelButtons;
        private Button m_ButtonSave;
        private Button m_ButtonCancel;
        private SplitContainer m_SplitContainer;
        private ListView m_ListMessages;
        private ColumnHeader m_ColumnComments;
        private WebBrowser m_WebBrowser;
        private LinkLabel m_LinkHelp;
        private SaveFileDialog saveFileDialog1;
    }
}
