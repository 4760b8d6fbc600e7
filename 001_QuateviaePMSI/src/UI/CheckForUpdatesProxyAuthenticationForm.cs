/*
 * Dialog holding a ConfigurationInterface control with OK and Cancel buttons that set the dialog
 * result. OK copies the on-screen values into the configuration and saves it to file before
 * closing; Cancel closes without saving.
 */
using System;
using Quatevia.ePMSI.Properties;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    public class CheckForUpdatesProxyAuthenticationForm : Form
    {
        private Button cancelButton;
        private Button okButton;
        private PictureBox iconPictureBox;
        private Label messageLabel;
        private ConfigurationInterface m_configurationInterface;
        private Container components;

        public CheckForUpdatesProxyAuthenticationForm()
        {
			InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Quatevia.ePMSI.UI.CheckForUpdatesProxyAuthenticationForm));
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.messageLabel = new System.Windows.Forms.Label();
			this.m_configurationInterface = new Quatevia.ePMSI.UI.ConfigurationInterface();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(504, 234);
            this.cancelButton.Name = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20342);
			this.cancelButton.Size = new System.Drawing.Size(72, 24);
			this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20366);
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(504, 204);
            this.okButton.Name = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20386);
			this.okButton.Size = new System.Drawing.Size(72, 24);
			this.okButton.TabIndex = 2;
            this.okButton.Text = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20402);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// iconPictureBox
			// 
            this.iconPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20428))));
			this.iconPictureBox.Location = new System.Drawing.Point(9, 4);
            this.iconPictureBox.Name = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20466);
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 6;
			this.iconPictureBox.TabStop = false;
			// 
			// messageLabel
			// 
			this.messageLabel.AutoSize = true;
			this.messageLabel.Location = new System.Drawing.Point(48, 11);
            this.messageLabel.Name = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20492);
			this.messageLabel.Size = new System.Drawing.Size(430, 13);
			this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20528);
			// 
			// m_configurationInterface
			// 
			this.m_configurationInterface.BackColor = System.Drawing.Color.Transparent;
			this.m_configurationInterface.Configuration = null;
			this.m_configurationInterface.Location = new System.Drawing.Point(64, 33);
            this.m_configurationInterface.Name = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20706);
			this.m_configurationInterface.Size = new System.Drawing.Size(434, 240);
			this.m_configurationInterface.TabIndex = 7;
			// 
			// CheckForUpdatesProxyAuthenticationForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(578, 279);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.m_configurationInterface);
			this.Controls.Add(this.iconPictureBox);
			this.Controls.Add(this.messageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20730))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
            this.Name = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20754);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20834);
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        private void okButton_Click(object sender, EventArgs e)
        {
            // Screen values must be read first, because ConfigurationToFile writes the
            // configuration they update; a ShowDialog caller then sees OK from the button's
            // DialogResult.
            m_configurationInterface.ConfigurationFromScreen();
            m_configurationInterface.ConfigurationToFile();

            Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Closes without reading or writing the configuration; the result is Cancel.
            Close();
        }
    }
}
