/*
 * A WinForms control for editing and testing the HTTP proxy settings held in an
 * EPOPClientConfiguration. On load it creates a configuration, tries to fill it from file, and
 * copies it into the controls. ConfigurationFromScreen checks the controls and writes them back
 * into that same shared object, which ConfigurationToFile then saves. The test button copies the
 * screen into the configuration, then opens and closes a Basket connection, retrying once with an
 * http scheme added to the proxy host. The two check boxes drive InitializeDisplay, which enables
 * or disables the dependent fields.
 */
using System;
using System.Net.Http;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Contrôle de configuration
    /// </summary>
    public class ConfigurationInterface : UserControl
    {
        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private System.Windows.Forms.Form FormParent;

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private EPOPClientConfiguration ePopCltConf;

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private bool inUpdList;

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private System.ComponentModel.IContainer components;

        private Button BtnOk;

        private Button btnReset;

        private Label label6;

        private GroupBox GrpServeurEPMSI;

        private Panel Pnl;

        private TextBox txtMotDePasse;

        private Label label15;

        private TextBox txtUtilisateur;

        private Label label9;

        private CheckBox cbAuthentification;

        private CheckBox cbUseProxy;

        private TextBox txtPort;

        private Label label10;

        private TextBox txtProxy;

        private Label label11;

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        public ConfigurationInterface()
        {
            // Builds the controls and wires their handlers, including the Load handler, so every
            // other method that touches a control depends on this running first.
            InitializeComponent();
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private void ConfigurationInterface_Load(object sender, EventArgs e)
        {
            // In the designer no configuration is created and no file is read, so the designer
            // does not touch any configuration file.
            if (!DesignMode)
            {
                // A new instance replaces any configuration given earlier through the
                // Configuration setter, so a value set before Load is discarded.
                ePopCltConf = new EPOPClientConfiguration();
                // Any exception from LoadFromFile is swallowed, so the screen shows the defaults
                // of the new instance instead.
                try
                {
                    ConfigurationFromFile();
                }
                catch
                {
                    //Pas de fichier de configuration
                }
                ConfigurationToScreen();
            }
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        protected override void OnLoad(EventArgs e)
        {
            // Only forwards to the base class, which raises Load and so runs
            // ConfigurationInterface_Load.
            base.OnLoad(e);
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        public void ConfigurationToScreen()
        {
            // Raised while the controls are filled from the configuration, and cleared in the
            // finally block so it never stays set after an exception.
            inUpdList = true;
            try
            {

                // The warning is only informative: the proxy values below are still copied to the
                // screen.
                if (!ePopCltConf.DirectConnect)
                {
                    MessageBox.Show("La connexion ePMSI avec la v2.4 de la bibliothèque n'est plus possible de manière directe", "QUATEVIA - ePMSI");
                }

                cbUseProxy.Checked = ePopCltConf.UseProxy;
                txtProxy.Text = ePopCltConf.ProxyHost;
                // A port of 0 is shown as an empty box, not "0": 0 gives "", 8080 gives "8080".
                txtPort.Text = (ePopCltConf.ProxyPort == 0) ? String.Empty : ePopCltConf.ProxyPort.ToString();

                cbAuthentification.Checked = ePopCltConf.UseProxyAutentification;
                txtUtilisateur.Text = ePopCltConf.ProxyUser;
                txtMotDePasse.Text = ePopCltConf.ProxyPassword;
                // Setting Checked above already calls InitializeDisplay through the CheckedChanged
                // handlers, but only when the value changes, so this call keeps the enabled states
                // right when it does not.
                InitializeDisplay();
            }
            finally
            {
                inUpdList = false;
            }
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        public void ConfigurationFromScreen()
        {
            // Passes false, which the overload's body never reads.
            ConfigurationFromScreen(false);
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        /// <summary>
        /// Récupère le contenu de l'interface
        /// </summary>
        /// <param name="_checkIP">Inutilisé</param>
        public void ConfigurationFromScreen(bool _checkIP)
        {
            int port = 0;

            // Equals 65536, so the accepted port range is 1 to 65535 because the upper bound is
            // exclusive.
            int MaxValueOfUInt16 = (int)Math.Pow(2, 16);

            //Proxy
            if (cbUseProxy.Checked)
            {
                //Host
                if (txtProxy.Text.Trim().Equals(String.Empty))
                {
                    // Validation runs only when the proxy box is checked, and it throws before any
                    // configuration field is written, so a rejected input leaves the configuration
                    // unchanged. The offending control travels with the exception so the caller
                    // can focus it.
                    throw new InputControlException("Le serveur proxy doit être renseigné", txtProxy);
                }
                // For example, "8080" passes, while "", "0" and "70000" are rejected: the first
                // fails TryParse, the second is not above 0, and the third is not below 65536.
                if (!int.TryParse(txtPort.Text, out port) || port <= 0 || port >= MaxValueOfUInt16)
                {
                    throw new InputControlException("Le port du serveur proxy est invalide. La valeur doit être comprise entre 1 et " + MaxValueOfUInt16.ToString(), txtPort);
                }
            }

            // These three values are set the same way whatever the screen holds, so TestConnection
            // always takes its direct branch after this method.
            ePopCltConf.DirectConnect = true;
            ePopCltConf.EpopServerIP = "";
            ePopCltConf.EpopServerPort = 1;

            ePopCltConf.UseProxy = cbUseProxy.Checked;
            // The host text is copied even when the proxy is off. The port is 0 in that case, and
            // int.Parse cannot fail here because the same text passed TryParse above.
            ePopCltConf.ProxyHost = txtProxy.Text;
            ePopCltConf.ProxyPort = cbUseProxy.Checked ? int.Parse(txtPort.Text) : 0;

            ePopCltConf.UseProxyAutentification = cbAuthentification.Checked;
            ePopCltConf.ProxyUser = txtUtilisateur.Text;
            ePopCltConf.ProxyPassword = txtMotDePasse.Text;
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        public void ConfigurationFromFile()
        {
            // Any exception from the configuration propagates to the caller;
            // ConfigurationInterface_Load catches it.
            ePopCltConf.LoadFromFile();
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        public void ConfigurationToFile()
        {
            ePopCltConf.SaveToFile();
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        /// <summary>
        /// Mise à jour de l'affichage en fonctions des valeurs des différentes composants graphiques
        /// </summary>
        private void InitializeDisplay()
        {
            // Visibilité ou invisibilité aux unes des options
            Pnl.Visible = true;
            // The panel and the reset button are made visible on every call.
            btnReset.Visible = true;

            // Affichage conditionnel des options
            bool b = cbUseProxy.Checked;
            // The proxy host, port and authentication box are usable only while the proxy box is
            // checked.
            label11.Enabled = b;
            txtProxy.Enabled = b;
            label10.Enabled = b;
            txtPort.Enabled = b;
            cbAuthentification.Enabled = b;

            // The credential fields need both boxes checked. For example, with the proxy off and
            // authentication checked, a is false and the fields stay disabled.
            bool a = b && cbAuthentification.Checked;
            label9.Enabled = a;
            txtUtilisateur.Enabled = a;
            label15.Enabled = a;
            txtMotDePasse.Enabled = a;
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private void BtnOk_Click(object sender, EventArgs e)
        {
            // The busy cursor is restored in the inner finally, before the outer catch blocks show
            // any message.
            Cursor.Current = Cursors.AppStarting;

            try
            {
                try
                {
                    // A validation failure skips the test and lands in the InputControlException
                    // handler.
                    ConfigurationFromScreen();

                    try
                    {
                        // The first attempt uses the proxy host exactly as typed.
                        TestConnection();
                    }
                    catch (Exception ex)
                    {
                        if (!txtProxy.Text.Contains(Uri.SchemeDelimiter))
                        {
                            ePopCltConf.ProxyHost = Uri.UriSchemeHttp + Uri.SchemeDelimiter + ePopCltConf.ProxyHost;
                            TestConnection();
                            // The text box shows the prefixed host only once the retry has
                            // succeeded.
                            txtProxy.Text = ePopCltConf.ProxyHost;
                        }
                        else
                        {
                            // When the host already has a scheme, the first failure is passed on
                            // to the general error handler.
                            throw ex;
                        }
                    }

                    // Reached only if the first attempt or the retry succeeded.
                    MessageAffiche.MessageInfo(NomForm, "La configuration réseau est valide");
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (InputControlException ex)
            {
                // Moves focus to the rejected field and shows the message as a tooltip on that
                // field.
                ex.InputControl.Focus();
                MessageAffiche.MesssageToolTip(string.Empty, ex.Message, ex.InputControl);
            }
            catch (Exception ex)
            {
                // Any other failure, including connection errors, is shown in an error box titled
                // with NomForm.
                MessageAffiche.MessageError(NomForm, ex.Message);
            }
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // ParentForm can be null while the control is not yet placed on a form, so the cached
            // value may be null.
            FormParent = ParentForm;
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        public void TestConnection()
        {
            // Starts as null so the finally block skips Disconnect when the Basket constructor
            // throws.
            Basket perf = null;

            try
            {
                // The Basket is built with the configuration's temporary path.
                perf = new Basket(ePopCltConf.TempPath);

                //Connexion
                if (ePopCltConf.DirectConnect)
                {
                    // The direct path passes the ePMSI URL and credentials together with all proxy
                    // settings.
                    perf.Connect(ePopCltConf.EpmsiURL, ePopCltConf.EpmsiUser, ePopCltConf.EpmsiPassword, ePopCltConf.UseProxy, ePopCltConf.ProxyHost, ePopCltConf.ProxyPort, ePopCltConf.UseProxyAutentification, ePopCltConf.ProxyUser, ePopCltConf.ProxyPassword);
                }
                else
                {
                    // The other path uses the server IP, port and encryption flag instead of the
                    // proxy settings.
                    perf.Connect(ePopCltConf.EpopServerIP, ePopCltConf.EpopServerPort, ePopCltConf.EpmsiUser, ePopCltConf.EpmsiPassword, ePopCltConf.EncryptTransmission);
                }

                //test de la configuration de connexion
                perf.Transmitter.TestURL();
            }
            finally
            {
                // Disconnect runs whenever the Basket was created, even if Connect or TestURL
                // threw.
                if (perf != null)
                {
                    perf.Disconnect();
                }
            }
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        public EPOPClientConfiguration Configuration
        {
            get
            {
                return ePopCltConf;
            }
            set
            {
                // Assigning here replaces the shared object that every other method of this
                // control reads and writes.
                ePopCltConf = value;
            }
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        string NomForm
        {
            get
            {
                // Message titles use the parent form's caption when there is one, and the fixed
                // product title otherwise.
                if (ParentForm != null)
                {
                    return ParentForm.Text;
                }
                else
                {
                    return "QUATEVIA - ePMSI";
                }
            }
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private void cbDirectConnect_CheckedChanged(object sender, EventArgs e)
        {
            InitializeDisplay();
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Saisie limitée aux nombres
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                // Setting KeyChar to '\0' swallows the key, so only digits and control keys such
                // as Backspace get through.
                e.KeyChar = '\0';
            }
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            // Recomputes which fields are enabled when the proxy box changes, including changes
            // made by code.
            InitializeDisplay();
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private void cbAuthentification_CheckedChanged(object sender, EventArgs e)
        {
            // Recomputes the credential fields' enabled state when the authentication box changes.
            InitializeDisplay();
        }

        //-----------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------
        private void btnReset_Click(object sender, EventArgs e)
        {
            // The fields are cleared first, then filled from the system proxy settings. Only the
            // screen changes; the shared configuration is updated when ConfigurationFromScreen
            // next runs.
            cbUseProxy.Checked = false;
            txtProxy.Text = String.Empty;
            txtPort.Text = String.Empty;
            txtUtilisateur.Text = String.Empty;
            txtMotDePasse.Text = String.Empty;
            EPOPClientConfiguration confSystemeDefaut = new EPOPClientConfiguration();
            confSystemeDefaut.ChargerAvecProxySystem();
            cbUseProxy.Checked = confSystemeDefaut.UseProxy;
            txtProxy.Text = confSystemeDefaut.ProxyHost;
            // Unlike ConfigurationToScreen, a port of 0 is shown here as "0".
            txtPort.Text = confSystemeDefaut.ProxyPort.ToString();
            cbAuthentification.Checked = confSystemeDefaut.UseProxyAutentification;
            txtUtilisateur.Text = confSystemeDefaut.ProxyUser;
            txtMotDePasse.Text = confSystemeDefaut.ProxyPassword;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose and only when it
            // exists; the base call disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnOk = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.GrpServeurEPMSI = new System.Windows.Forms.GroupBox();
            this.Pnl = new System.Windows.Forms.Panel();
            this.txtMotDePasse = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtUtilisateur = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbAuthentification = new System.Windows.Forms.CheckBox();
            this.cbUseProxy = new System.Windows.Forms.CheckBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtProxy = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.GrpServeurEPMSI.SuspendLayout();
            this.Pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnOk
            // 
            this.BtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnOk.Location = new System.Drawing.Point(370, 56);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(75, 48);
            this.BtnOk.TabIndex = 2;
            this.BtnOk.Text = "tester";
            this.BtnOk.UseVisualStyleBackColor = true;
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.BackColor = System.Drawing.Color.Snow;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label6.Location = new System.Drawing.Point(6, 12);
            this.label6.Name = "label6";
            this.label6.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label6.Size = new System.Drawing.Size(439, 34);
            this.label6.TabIndex = 6;
            this.label6.Text = "Configuration et test de la connexion Internet pour l\'envoi des ePMSI";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnReset.Location = new System.Drawing.Point(370, 116);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 56);
            this.btnReset.TabIndex = 19;
            this.btnReset.Text = "valeurs par défaut";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // GrpServeurEPMSI
            // 
            this.GrpServeurEPMSI.Controls.Add(this.Pnl);
            this.GrpServeurEPMSI.Controls.Add(this.btnReset);
            this.GrpServeurEPMSI.Controls.Add(this.label6);
            this.GrpServeurEPMSI.Controls.Add(this.BtnOk);
            this.GrpServeurEPMSI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GrpServeurEPMSI.Location = new System.Drawing.Point(0, 0);
            this.GrpServeurEPMSI.Name = "GrpServeurEPMSI";
            this.GrpServeurEPMSI.Size = new System.Drawing.Size(451, 210);
            this.GrpServeurEPMSI.TabIndex = 20;
            this.GrpServeurEPMSI.TabStop = false;
            // 
            // Pnl
            // 
            this.Pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Pnl.BackColor = System.Drawing.Color.Transparent;
            this.Pnl.Controls.Add(this.txtMotDePasse);
            this.Pnl.Controls.Add(this.label15);
            this.Pnl.Controls.Add(this.txtUtilisateur);
            this.Pnl.Controls.Add(this.label9);
            this.Pnl.Controls.Add(this.cbAuthentification);
            this.Pnl.Controls.Add(this.cbUseProxy);
            this.Pnl.Controls.Add(this.txtPort);
            this.Pnl.Controls.Add(this.label10);
            this.Pnl.Controls.Add(this.txtProxy);
            this.Pnl.Controls.Add(this.label11);
            this.Pnl.Location = new System.Drawing.Point(6, 51);
            this.Pnl.Name = "Pnl";
            this.Pnl.Size = new System.Drawing.Size(358, 156);
            this.Pnl.TabIndex = 3;
            // 
            // txtMotDePasse
            // 
            this.txtMotDePasse.Location = new System.Drawing.Point(122, 132);
            this.txtMotDePasse.Name = "txtMotDePasse";
            this.txtMotDePasse.PasswordChar = '*';
            this.txtMotDePasse.Size = new System.Drawing.Size(124, 20);
            this.txtMotDePasse.TabIndex = 5;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(35, 135);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(71, 13);
            this.label15.TabIndex = 18;
            this.label15.Text = "Mot de passe";
            // 
            // txtUtilisateur
            // 
            this.txtUtilisateur.Location = new System.Drawing.Point(122, 106);
            this.txtUtilisateur.Name = "txtUtilisateur";
            this.txtUtilisateur.Size = new System.Drawing.Size(124, 20);
            this.txtUtilisateur.TabIndex = 4;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(35, 109);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Utilisateur";
            // 
            // cbAuthentification
            // 
            this.cbAuthentification.AutoSize = true;
            this.cbAuthentification.Location = new System.Drawing.Point(19, 86);
            this.cbAuthentification.Name = "cbAuthentification";
            this.cbAuthentification.Size = new System.Drawing.Size(237, 17);
            this.cbAuthentification.TabIndex = 3;
            this.cbAuthentification.Text = "Le serveur proxy nécessite une authentification";
            this.cbAuthentification.UseVisualStyleBackColor = true;
            this.cbAuthentification.CheckedChanged += new System.EventHandler(this.cbAuthentification_CheckedChanged);
            // 
            // cbUseProxy
            // 
            this.cbUseProxy.AutoSize = true;
            this.cbUseProxy.Location = new System.Drawing.Point(1, 5);
            this.cbUseProxy.Name = "cbUseProxy";
            this.cbUseProxy.Size = new System.Drawing.Size(233, 17);
            this.cbUseProxy.TabIndex = 0;
            this.cbUseProxy.Text = "Utilisation d\'un proxy http pour l\'envoi des ePMSI";
            this.cbUseProxy.UseVisualStyleBackColor = true;
            this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(93, 53);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(64, 20);
            this.txtPort.TabIndex = 2;
            this.txtPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPort_KeyPress);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(18, 56);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(58, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "Port serveur";
            // 
            // txtProxy
            // 
            this.txtProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxy.Location = new System.Drawing.Point(93, 27);
            this.txtProxy.Name = "txtProxy";
            this.txtProxy.Size = new System.Drawing.Size(262, 20);
            this.txtProxy.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(18, 30);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 13);
            this.label11.TabIndex = 10;
            this.label11.Text = "Serveur proxy";
            // 
            // ConfigurationInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.GrpServeurEPMSI);
            this.Name = "ConfigurationInterface";
            this.Size = new System.Drawing.Size(451, 210);
            this.Load += new System.EventHandler(this.ConfigurationInterface_Load);
            this.GrpServeurEPMSI.ResumeLayout(false);
            this.Pnl.ResumeLayout(false);
            this.Pnl.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
