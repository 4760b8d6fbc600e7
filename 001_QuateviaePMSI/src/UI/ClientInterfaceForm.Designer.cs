namespace Quatevia.ePMSI.UI
{
    partial class ClientInterfaceForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientInterfaceForm));
            this.m_PanelButton = new System.Windows.Forms.Panel();
            this.m_ButtonClose = new System.Windows.Forms.Button();
            this.m_ClientInterface = new Quatevia.ePMSI.UI.ClientInterface();
            this.m_PanelButton.SuspendLayout();
            this.SuspendLayout();
            //
            // m_PanelButton
            //
            this.m_PanelButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PanelButton.Controls.Add(this.m_ButtonClose);
            this.m_PanelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_PanelButton.Location = new System.Drawing.Point(0, 466);
            this.m_PanelButton.Name = "m_PanelButton";
            this.m_PanelButton.Size = new System.Drawing.Size(767, 32);
            this.m_PanelButton.TabIndex = 3;
            //
            // m_ButtonClose
            //
            this.m_ButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_ButtonClose.Location = new System.Drawing.Point(680, 3);
            this.m_ButtonClose.Name = "m_ButtonClose";
            this.m_ButtonClose.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonClose.TabIndex = 4;
            this.m_ButtonClose.Text = "Fermer";
            this.m_ButtonClose.UseVisualStyleBackColor = true;
            this.m_ButtonClose.Click += new System.EventHandler(this.M_ButtonClose_Click);
            //
            // m_ClientInterface
            //
            this.m_ClientInterface.BackColor = System.Drawing.Color.Transparent;
            this.m_ClientInterface.Location = new System.Drawing.Point(4, 4);
            this.m_ClientInterface.Name = "m_ClientInterface";
            this.m_ClientInterface.Size = new System.Drawing.Size(764, 456);
            this.m_ClientInterface.TabIndex = 4;
            this.m_ClientInterface.Load += new System.EventHandler(this.M_ClientInterface_Load);
            //
            // ClientInterfaceForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.BackgroundImage = global::Quatevia.ePMSI.Properties.Resources.BackColor;
            this.ClientSize = new System.Drawing.Size(767, 498);
            this.Controls.Add(this.m_ClientInterface);
            this.Controls.Add(this.m_PanelButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "ClientInterfaceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PMSI EGORA Client - ";
            this.Load += new System.EventHandler(this.ClientInterface_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(M_ClientInterface_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(M_ClientInterface_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(M_ClientInterface_KeyUp);
            this.m_PanelButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel m_PanelButton;
        private System.Windows.Forms.Button m_ButtonClose;
        private ClientInterface m_ClientInterface;
    }
}
