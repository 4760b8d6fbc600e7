/*
 * Hosts the window that turns a chosen MRC input file into an export file and then either copies
 * it to a folder or transmits it to e-PMSI. On load it checks the application signature, starts
 * the engine and fills the FINESS field, input path and status choice from the static Moteur
 * values and the ini file. The form and the engine share state through the static Moteur fields
 * and the ini file behind iniUI, and several handlers write to the ini and then read back into
 * Moteur. [Générer] must succeed before Export or Envoi e-PMSI, since both work on
 * Moteur.fichierExport. Export checks that this file exists, while Envoi reports any failure with
 * a message that asks the user to generate first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Security.Policy;
using System.Windows.Forms;
using System.Xml.XPath;
using Quatevia.Lets.TransMRC.Metier;
using Quatevia.Pmsi.Commun.Ini;
using Microsoft.Win32;
using Utilite;
using Quatevia.ePMSI;
using Quatevia.ePMSI.UI;

namespace Quatevia.Lets
{
    public  class FrmTransMRC : Form
    {
        /// <summary>
        /// Orders establishments by Finess using ordinal-culture string comparison; comparing with
        /// anything that is not an Etab, including null, throws ArgumentException.
        /// </summary>
        private class Etab : IComparable
        {
            public String Finess { get; set; }

            public String Nom { get; set; }

            public int CompareTo(Object obj)
            {
                if (obj is Etab)
                    return Finess.CompareTo((obj as Etab).Finess);

                throw new ArgumentException("L'objet n'est pas un établissement.");
            }
        }
        /// <summary>
        /// Opened in a field initializer, so the ini path in Moteur.FichierIniTransMRC is read when
        /// the form is constructed, before the constructor body runs.
        /// </summary>
        IniFile iniUI = new IniFile(Moteur.FichierIniTransMRC);
        ArrayList maTable = new ArrayList();
        private EPOPClientConfiguration ePOPClientConfig;

        private IContainer components = null;
        private GroupBox gbEtabsAFusionner;
        private TextBox tbFicMRC;
        private Label label2;
        private GroupBox gbInfosTransmission;
        private TextBox tbNoFINESSTransmission;
        private Label label3;
        private FolderBrowserDialog fbdExplorer;
        private Label lbPeriodeTrait;
        private Button btQuitter;
        private Button btOuvrirRepTravail;
        private Button btExport;
        private Button btEnvoiEpmsi;
        private FolderBrowserDialog fbdExport;
        private Button btPathFicMRC;
        private Button btEraseFicMRC;
        private OpenFileDialog monFileDlg;
        private Label label1;
        private Label lbInfoGenerer;
        private Button btGenerer;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fichierToolStripMenuItem;
        private ToolStripMenuItem mnuCompteRendu;
        private Label lblTraitement;
        private Label label4;
        private RadioButton rdbdgf;
        private RadioButton rdboqn;
        private Label label5;
        private Label label6;
        private Label label7;

        #region Initialisation des données du formulaire

        /// <summary>
        /// The title is set after InitializeComponent because the designer code assigns its own
        /// Text, which this line replaces.
        /// </summary>
        public FrmTransMRC()
        {
            InitializeComponent();
            this.Text = string.Format("{0} [v{1}] Outil de transmission du DATEXP MRC",
                                Application.ProductName, Application.ProductVersion);
        }

        private void TransMRC_Load(object sender, EventArgs e)
        {
            try
            {
                // The signature values must be set before VerifSignature runs, and the engine must
                // be initialised before Moteur.Finess and Moteur.FichierMRCEntree are read below.
                Moteur.SignatureApplication = Util.CalcCtlVersion();
                Moteur.FichierSignature = Rep.Demarrage + "sys\\TransMRC.sig";
                Util.VerifSignature();

                Init.InitialiserMoteur();

                //Affichage du Finess s'il est renseigné
                if (!string.IsNullOrEmpty(Moteur.Finess))
                {
                    tbNoFINESSTransmission.Text = Moteur.Finess;
                }

                //Affichage du fichier MRC 2020 s'il est renseigné                
                if (!string.IsNullOrEmpty(Moteur.FichierMRCEntree))
                {
                    tbFicMRC.Text = Moteur.FichierMRCEntree;
                }
                
                // Affichage du statut d'établissement s'il est renseigné                
                Moteur.StatutEtablissement = iniUI.Lit(Cst.Param.Section.Param, Cst.Param.Element.Statut);
                // An empty status keeps the designer default, where the DGF button is checked.
                if (!string.IsNullOrEmpty(Moteur.StatutEtablissement))
                {
                    // Only the exact name of enumStatut.dgf selects DGF; any other non-empty value
                    // selects OQN.
                    if (Moteur.StatutEtablissement == Moteur.enumStatut.dgf.ToString()) { rdbdgf.Checked = true; } else { rdboqn.Checked = true; }
                }
            }
            catch (Exception ex)
            {
                // Any load failure is only shown to the user, and the form stays open with
                // whatever fields were filled before the exception.
                MessageBox.Show("TransMRC - Une erreur s'est produite lors du chargement de l'application. " + Environment.NewLine + "L'erreur est la suivante : " + ex.Message, "TransMRC - Transmission des données MRC", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region Fonctions

        /// <summary>
        /// Returns the 1-based position of the selected period as text, or "0" when nothing is
        /// selected or the last item is selected. For items A, B, C and Tout, selecting B gives
        /// IndexOf("B") = 1 and the result "2", while selecting Tout gives "0".
        /// </summary>
        public string RenvoiPer(ComboBox cbPeriode)
        {
            string per;
            per = cbPeriode.Text;
            if (cbPeriode.SelectedIndex < 0)
            {
                return "0";
            }
            if (cbPeriode.SelectedIndex == cbPeriode.Items.Count - 1)
            {
                return "0";
            }
            // IndexOf matches the displayed text against the items with Equals, so the first equal
            // item wins; if no item equals the text, IndexOf gives -1 and the result is "0".
            return Convert.ToString(cbPeriode.Items.IndexOf(per) + 1);
        }
        #endregion

        private void btEnregistrerInfos_Click(object sender, EventArgs e)
        {
            EnregistrerInfos();
        }

        /// <summary>
        /// A FINESS must be exactly 9 characters, and the designer caps the box at 9, so only
        /// shorter input is rejected; a rejected value clears the stored FINESS in the ini.
        /// </summary>
        private void EnregistrerInfos()
        {
            //Mise à jour du Finess de transmission

            if (tbNoFINESSTransmission.TextLength != 9)
            {
                MessageBox.Show("Le N° FINESS de transmission n'est pas valide. Il ne peut pas être enregistrer. Veuillez vérifier votre saisie. ", "TransMRC - Transmission des données MRC", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                iniUI.Ecrit(Cst.Param.Section.Param, Cst.Param.Element.Finess, "");
            }
            else
            {
                iniUI.Ecrit(Cst.Param.Section.Param, Cst.Param.Element.Finess, tbNoFINESSTransmission.Text);
            }
        }

        #region Evènements boutons

        private void btQuitter_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btOuvrirRepTravail_Click(object sender, EventArgs e)
        {
            string titre = "TransMRC - Ouvrir le répertoire de travail";
            try
            {
                // Failures such as a missing or unset working directory are caught below and shown
                // as a warning instead of propagating.
                Process.Start(Rep.RepTravail);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Un problème est survenu lors de l'accès au répertoire de travail. L'erreur est la suivante : " + ex.Message, titre, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            fbdExport.Description = "Enregistrement du fichier d'export";
            try
            {
                if (!File.Exists(Moteur.fichierExport))
                {
                    // Thrown so that the shared catch below shows the message; no folder dialog is
                    // opened in that case.
                    throw new Exception("Le fichier d'export n'existe pas, veuillez effectuer le traitement en cliquant sur [Générer].");
                }
                fbdExport.Description = "Sauvegarde du fichier d'export";
                DialogResult dRes = fbdExport.ShowDialog(this);
                switch (dRes)
                {
                    case DialogResult.OK:
                        // The export file is placed in a Basket, which then writes it into the
                        // folder the user picked.
                        Basket basket = new Basket(string.Empty);
                        basket.AddFile(Moteur.fichierExport);
                        basket.Export(fbdExport.SelectedPath);
                        MessageBox.Show("Exportation terminée", "TransMRC - Transmission des données MRC", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    case DialogResult.Cancel:
                        MessageBox.Show("Exportation annulée", "TransMRC - Transmission des données MRC", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                }

            }

            catch (Exception ex)
            {
                MessageBox.Show("TransMRC - Bouton Export  - " + ex.Message, "TransMRC - Transmission des données MRC", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        private void btEnvoiEpmsi_Click(object sender, EventArgs e)
        {
            string msgError = "TransMRC - Envoi e-PMSI";
            try
            {
                // The client configuration is loaded from file on the first send that loads it and
                // reused for later sends from this form.
                if (this.ePOPClientConfig == null)
                {
                    // The field is assigned only after LoadFromFile returns, so a failed load
                    // leaves it null and the next click tries again.
                    EPOPClientConfiguration configuration = new EPOPClientConfiguration();
                    configuration.LoadFromFile();
                    this.ePOPClientConfig = configuration;
                }

                // Sends whatever file sits at Moteur.fichierExport; if it is absent or stale, the
                // error or old content comes from the transmitter.
                Basket basket = new Basket(string.Empty);
                basket.AddFile(Moteur.fichierExport);
                ClientTransmitter.TransmitBasket(basket, this.ePOPClientConfig);
            }
            catch (Exception ex)
            {
                MessageBox.Show("La transmission du fichier ne peut pas être effectuée. Veuillez effectuer le traitement en cliquant sur [Générer]" + Environment.NewLine + Environment.NewLine + ex.Message, msgError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs on success and on failure, restoring the enabled state, normal cursor,
                // focus and foreground position of the form.
                Enabled = true;
                Cursor = Cursors.Default;
                Focus();
                BringToFront();
            }
        }

        private void btEraseFicMRC_Click(object sender, EventArgs e)
        {
            // Clears only the text box; the path stored in the ini and in Moteur.FichierMRCEntree
            // keeps its previous value.
            tbFicMRC.Text = "";
        }

        private void btPathFicMRC_Click(object sender, EventArgs e)
        {
            string pathOpen = RenvoiFicFileDlg(tbFicMRC.Text);
            // An empty string means the dialog was cancelled, so nothing is stored.
            if (pathOpen != string.Empty)
            {
                iniUI.Ecrit(Cst.Param.Section.Param, Cst.Param.Element.FichierMRCEntree, pathOpen);
                // The path is read back from the ini, so Moteur and the text box show what the ini
                // now holds.
                Moteur.FichierMRCEntree = iniUI.Lit(Cst.Param.Section.Param, Cst.Param.Element.FichierMRCEntree);
                tbFicMRC.Text = Moteur.FichierMRCEntree;
            }
        }

        /// <summary>
        /// Shows the open-file dialog with the given title and no type filter, and returns the full
        /// path on OK or String.Empty otherwise.
        /// </summary>
        private String RenvoiFicFileDlg(String titre)
        {
            monFileDlg.Title = titre;
            monFileDlg.Filter = "All Files (*.*)|*.*";

            if (monFileDlg.ShowDialog() == DialogResult.OK)
            {
                return monFileDlg.FileName;
            }

            return String.Empty;
        }

        private void btGenerer_Click(object sender, EventArgs e)
        {
            // The FINESS is written to the ini as typed, without the 9-character check, before the
            // engine checks run.
            Cursor = Cursors.WaitCursor;
            //Ecriture dans le fichier Ini
            iniUI.Ecrit(Cst.Param.Section.Param, Cst.Param.Element.Finess, tbNoFINESSTransmission.Text);
            if (rdbdgf.Checked) { iniUI.Ecrit(Cst.Param.Section.Param, Cst.Param.Element.Statut, Moteur.enumStatut.dgf.ToString()); } else { iniUI.Ecrit(Cst.Param.Section.Param, Cst.Param.Element.Statut, Moteur.enumStatut.oqn.ToString()); }
            // The status is read back from the ini so that the engine works with the stored value
            // rather than the radio buttons directly.
            Moteur.StatutEtablissement = iniUI.Lit(Cst.Param.Section.Param, Cst.Param.Element.Statut);

            // Checks run in order: VerifSaisie first, then ControleFiness, then the file
            // processing; if any step fails, the later steps are skipped.
            if (Moteur.VerifSaisie())
            {
                if (!Moteur.ControleFiness())
                {
                    // Reset before the early return, because the usual reset at the end of the
                    // method is not reached.
                    Cursor = Cursors.Default;
                    return;
                }

                if (TraitementMRC.TraiterFicsDatexp())
                {
                    lblTraitement.Text = "La génération du fichier d'export a abouti, vous pouvez transmettre sur e-PMSI";
                    // Shows the processing log right after a successful run, so the user sees the
                    // control report before sending.
                    Util.Affiche(Moteur.ficLogMRC);
                }
            }

            Cursor = Cursors.Default;
        }

        private void mnuCompteRendu_Click(object sender, EventArgs e)
        {
            // A null or empty log path means no generation has run yet in this session.
            if (!string.IsNullOrEmpty(Moteur.ficLogMRC))
            {
                Util.Affiche(Moteur.ficLogMRC);
            }
            else

            {
                string msgError = "TransMRC - Compte-rendu de génération du fichier d'export MRC";
                MessageBox.Show("La génération de l'export n'a pas été effectuée. Vous devez cliquer sur Générer pour accéder au compte-rendu", msgError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer components container when called from Dispose, then lets the base
        /// Form release the rest.
        /// </summary>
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
        /// Designer code that creates and places every control, wires the click handlers and the
        /// Load handler, checks DGF by default and makes the FINESS box upper-case with a maximum
        /// of 9 characters.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmTransMRC));
            this.gbEtabsAFusionner = new GroupBox();
            this.label5 = new Label();
            this.lblTraitement = new Label();
            this.lbInfoGenerer = new Label();
            this.btGenerer = new Button();
            this.btPathFicMRC = new Button();
            this.btEraseFicMRC = new Button();
            this.tbFicMRC = new TextBox();
            this.label2 = new Label();
            this.gbInfosTransmission = new GroupBox();
            this.rdbdgf = new RadioButton();
            this.rdboqn = new RadioButton();
            this.label4 = new Label();
            this.label1 = new Label();
            this.lbPeriodeTrait = new Label();
            this.tbNoFINESSTransmission = new TextBox();
            this.label3 = new Label();
            this.fbdExplorer = new FolderBrowserDialog();
            this.btQuitter = new Button();
            this.btOuvrirRepTravail = new Button();
            this.btExport = new Button();
            this.btEnvoiEpmsi = new Button();
            this.fbdExport = new FolderBrowserDialog();
            this.monFileDlg = new OpenFileDialog();
            this.menuStrip1 = new MenuStrip();
            this.fichierToolStripMenuItem = new ToolStripMenuItem();
            this.mnuCompteRendu = new ToolStripMenuItem();
            this.label6 = new Label();
            this.label7 = new Label();
            this.gbEtabsAFusionner.SuspendLayout();
            this.gbInfosTransmission.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbEtabsAFusionner
            // 
            this.gbEtabsAFusionner.Controls.Add(this.label5);
            this.gbEtabsAFusionner.Controls.Add(this.lblTraitement);
            this.gbEtabsAFusionner.Controls.Add(this.lbInfoGenerer);
            this.gbEtabsAFusionner.Controls.Add(this.btGenerer);
            this.gbEtabsAFusionner.Controls.Add(this.btPathFicMRC);
            this.gbEtabsAFusionner.Controls.Add(this.btEraseFicMRC);
            this.gbEtabsAFusionner.Controls.Add(this.tbFicMRC);
            this.gbEtabsAFusionner.Controls.Add(this.label2);
            this.gbEtabsAFusionner.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.gbEtabsAFusionner.Location = new Point(11, 286);
            this.gbEtabsAFusionner.Name = "gbEtabsAFusionner";
            this.gbEtabsAFusionner.Size = new Size(911, 114);
            this.gbEtabsAFusionner.TabIndex = 13;
            this.gbEtabsAFusionner.TabStop = false;
            this.gbEtabsAFusionner.Text = "Fichier MRC du M12 2020 au format 2020";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = SystemColors.Highlight;
            this.label5.Location = new Point(6, 85);
            this.label5.Name = "label5";
            this.label5.Size = new Size(229, 16);
            this.label5.TabIndex = 20;
            this.label5.Text = "le fichier en cliquant sur Envoi e-PMSI";
            // 
            // lblTraitement
            // 
            this.lblTraitement.AutoSize = true;
            this.lblTraitement.ForeColor = SystemColors.Highlight;
            this.lblTraitement.Location = new Point(6, 69);
            this.lblTraitement.Name = "lblTraitement";
            this.lblTraitement.Size = new Size(429, 16);
            this.lblTraitement.TabIndex = 19;
            this.lblTraitement.Text = "Veuillez effectuer le traitement en cliquant sur [Générer] puis transmettre";
            // 
            // lbInfoGenerer
            // 
            this.lbInfoGenerer.AutoSize = true;
            this.lbInfoGenerer.Location = new Point(494, 69);
            this.lbInfoGenerer.Name = "lbInfoGenerer";
            this.lbInfoGenerer.Size = new Size(148, 16);
            this.lbInfoGenerer.TabIndex = 18;
            this.lbInfoGenerer.Text = "A faire avant l'envoi >>>";
            // 
            // btGenerer
            // 
            this.btGenerer.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btGenerer.Location = new Point(648, 62);
            this.btGenerer.Name = "btGenerer";
            this.btGenerer.Size = new Size(200, 30);
            this.btGenerer.TabIndex = 5;
            this.btGenerer.Text = "Générer";
            this.btGenerer.Click += new EventHandler(this.btGenerer_Click);
            // 
            // btPathFicMRC
            // 
            this.btPathFicMRC.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btPathFicMRC.Image = (Image)resources.GetObject("btPathFicMRC.Image");
            this.btPathFicMRC.Location = new Point(853, 34);
            this.btPathFicMRC.Margin = new Padding(2);
            this.btPathFicMRC.Name = "btPathFicMRC";
            this.btPathFicMRC.Size = new Size(22, 22);
            this.btPathFicMRC.TabIndex = 3;
            this.btPathFicMRC.Click += new EventHandler(this.btPathFicMRC_Click);
            // 
            // btEraseFicMRC
            // 
            this.btEraseFicMRC.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btEraseFicMRC.Image = (Image)resources.GetObject("btEraseFicMRC.Image");
            this.btEraseFicMRC.Location = new Point(880, 34);
            this.btEraseFicMRC.Margin = new Padding(2);
            this.btEraseFicMRC.Name = "btEraseFicMRC";
            this.btEraseFicMRC.Size = new Size(22, 23);
            this.btEraseFicMRC.TabIndex = 4;
            this.btEraseFicMRC.Click += new EventHandler(this.btEraseFicMRC_Click);
            // 
            // tbFicMRC
            // 
            this.tbFicMRC.Location = new Point(166, 34);
            this.tbFicMRC.Name = "tbFicMRC";
            this.tbFicMRC.Size = new Size(682, 22);
            this.tbFicMRC.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 37);
            this.label2.Name = "label2";
            this.label2.Size = new Size(140, 16);
            this.label2.TabIndex = 10;
            this.label2.Text = "Fichier MRC M12 2020";
            // 
            // gbInfosTransmission
            // 
            this.gbInfosTransmission.Controls.Add(this.rdbdgf);
            this.gbInfosTransmission.Controls.Add(this.rdboqn);
            this.gbInfosTransmission.Controls.Add(this.label4);
            this.gbInfosTransmission.Controls.Add(this.label1);
            this.gbInfosTransmission.Controls.Add(this.lbPeriodeTrait);
            this.gbInfosTransmission.Controls.Add(this.tbNoFINESSTransmission);
            this.gbInfosTransmission.Controls.Add(this.label3);
            this.gbInfosTransmission.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.gbInfosTransmission.Location = new Point(12, 119);
            this.gbInfosTransmission.Name = "gbInfosTransmission";
            this.gbInfosTransmission.Size = new Size(910, 152);
            this.gbInfosTransmission.TabIndex = 14;
            this.gbInfosTransmission.TabStop = false;
            this.gbInfosTransmission.Text = "Saisie des informations pour la transmission";
            // 
            // rdbdgf
            // 
            this.rdbdgf.AutoSize = true;
            this.rdbdgf.Checked = true;
            this.rdbdgf.FlatStyle = FlatStyle.Flat;
            this.rdbdgf.Location = new Point(194, 96);
            this.rdbdgf.Name = "rdbdgf";
            this.rdbdgf.Size = new Size(161, 20);
            this.rdbdgf.TabIndex = 98;
            this.rdbdgf.TabStop = true;
            this.rdbdgf.Text = "ex-DGF : public, ESPIC";
            this.rdbdgf.UseVisualStyleBackColor = true;
            // 
            // rdboqn
            // 
            this.rdboqn.AutoSize = true;
            this.rdboqn.FlatStyle = FlatStyle.Flat;
            this.rdboqn.Location = new Point(194, 122);
            this.rdboqn.Name = "rdboqn";
            this.rdboqn.Size = new Size(185, 20);
            this.rdboqn.TabIndex = 99;
            this.rdboqn.TabStop = true;
            this.rdboqn.Text = "ex-OQN : privé à but lucratif";
            this.rdboqn.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(12, 98);
            this.label4.Name = "label4";
            this.label4.Size = new Size(147, 16);
            this.label4.TabIndex = 97;
            this.label4.Text = "Statut établissement";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(191, 29);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(361, 16);
            this.label1.TabIndex = 96;
            this.label1.Text = "M-MRC 2020 : Période spécifique maladie rénale chronique";
            // 
            // lbPeriodeTrait
            // 
            this.lbPeriodeTrait.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbPeriodeTrait.Location = new Point(12, 29);
            this.lbPeriodeTrait.Name = "lbPeriodeTrait";
            this.lbPeriodeTrait.Size = new Size(152, 21);
            this.lbPeriodeTrait.TabIndex = 95;
            this.lbPeriodeTrait.Text = "Période de traitement";
            // 
            // tbNoFINESSTransmission
            // 
            this.tbNoFINESSTransmission.CharacterCasing = CharacterCasing.Upper;
            this.tbNoFINESSTransmission.Location = new Point(194, 59);
            this.tbNoFINESSTransmission.MaxLength = 9;
            this.tbNoFINESSTransmission.Name = "tbNoFINESSTransmission";
            this.tbNoFINESSTransmission.Size = new Size(113, 22);
            this.tbNoFINESSTransmission.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(12, 62);
            this.label3.Name = "label3";
            this.label3.Size = new Size(163, 16);
            this.label3.TabIndex = 10;
            this.label3.Text = "FINESS de transmission";
            // 
            // btQuitter
            // 
            this.btQuitter.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btQuitter.Location = new Point(824, 415);
            this.btQuitter.Name = "btQuitter";
            this.btQuitter.Size = new Size(98, 30);
            this.btQuitter.TabIndex = 9;
            this.btQuitter.Text = "&Quitter";
            this.btQuitter.Click += new EventHandler(this.btQuitter_Click);
            // 
            // btOuvrirRepTravail
            // 
            this.btOuvrirRepTravail.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btOuvrirRepTravail.Location = new Point(318, 415);
            this.btOuvrirRepTravail.Name = "btOuvrirRepTravail";
            this.btOuvrirRepTravail.Size = new Size(200, 30);
            this.btOuvrirRepTravail.TabIndex = 6;
            this.btOuvrirRepTravail.Text = "Ouvrir le répertoire de travail ";
            this.btOuvrirRepTravail.Click += new EventHandler(this.btOuvrirRepTravail_Click);
            // 
            // btExport
            // 
            this.btExport.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btExport.Location = new Point(524, 415);
            this.btExport.Name = "btExport";
            this.btExport.Size = new Size(98, 30);
            this.btExport.TabIndex = 7;
            this.btExport.Text = "&Export";
            this.btExport.Click += new EventHandler(this.btExport_Click);
            // 
            // btEnvoiEpmsi
            // 
            this.btEnvoiEpmsi.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btEnvoiEpmsi.Location = new Point(628, 415);
            this.btEnvoiEpmsi.Name = "btEnvoiEpmsi";
            this.btEnvoiEpmsi.Size = new Size(171, 30);
            this.btEnvoiEpmsi.TabIndex = 8;
            this.btEnvoiEpmsi.Text = "&Envoi e-PMSI";
            this.btEnvoiEpmsi.Click += new EventHandler(this.btEnvoiEpmsi_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fichierToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(934, 24);
            this.menuStrip1.TabIndex = 15;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fichierToolStripMenuItem
            // 
            this.fichierToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.mnuCompteRendu });
            this.fichierToolStripMenuItem.Name = "fichierToolStripMenuItem";
            this.fichierToolStripMenuItem.Size = new Size(54, 20);
            this.fichierToolStripMenuItem.Text = "Fichier";
            // 
            // mnuCompteRendu
            // 
            this.mnuCompteRendu.Name = "mnuCompteRendu";
            this.mnuCompteRendu.Size = new Size(156, 22);
            this.mnuCompteRendu.Text = "Compte-rendu ";
            this.mnuCompteRendu.Click += new EventHandler(this.mnuCompteRendu_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label6.ForeColor = Color.Blue;
            this.label6.Location = new Point(12, 41);
            this.label6.Name = "label6";
            this.label6.Size = new Size(893, 16);
            this.label6.TabIndex = 16;
            this.label6.Text = "Les données sont à transmettre sur la période 2020 M-MRC en cliquant sur Envoi e-PMSI ou bien en transmettant un fichier d'Export.";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label7.ForeColor = Color.Blue;
            this.label7.Location = new Point(12, 70);
            this.label7.Name = "label7";
            this.label7.Size = new Size(841, 16);
            this.label7.TabIndex = 17;
            this.label7.Text = "Le rapport de contrôle qui s'affichera est à vérifier. Les résultats 2020 M-MRC doivent, également, être contrôlés sur e-PMSI.";
            // 
            // FrmTransMRC
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Bisque;
            this.ClientSize = new Size(934, 458);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btEnvoiEpmsi);
            this.Controls.Add(this.btExport);
            this.Controls.Add(this.btOuvrirRepTravail);
            this.Controls.Add(this.btQuitter);
            this.Controls.Add(this.gbInfosTransmission);
            this.Controls.Add(this.gbEtabsAFusionner);
            this.Controls.Add(this.menuStrip1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmTransMRC";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Transmission MRC M12 2020";
            this.Load += new EventHandler(this.TransMRC_Load);
            this.gbEtabsAFusionner.ResumeLayout(false);
            this.gbEtabsAFusionner.PerformLayout();
            this.gbInfosTransmission.ResumeLayout(false);
            this.gbInfosTransmission.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
