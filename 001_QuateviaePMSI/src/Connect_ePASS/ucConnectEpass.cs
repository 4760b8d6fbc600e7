/*
 * A WinForms login panel collects an ePass identifier and password, plus a proxy path and a file
 * path when there is no connection, and passes them to a Connect_ePassSrv for verification. Init
 * must run before the control first gains focus, because the Enter handler throws while the
 * service or the archive type is missing. On entry, and again after the proxy link,
 * GestionInterface asks the service whether it is online and switches between the online and
 * offline layouts. Text edits refresh the layout without checking the network again. The connect
 * button validates the fields, stores the returned identification and raises
 * EvenementFinConnexion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ePMSI.UI;

namespace Quatevia.ePMSI.Connect_ePASS
{
   public class ucConnectEpass : UserControl
   {
      private Connect_ePassSrv connect_ePassSrv;
      /// <summary>
      /// The constructor sets both prompts, and Init rebuilds the offline prompt from the online
      /// one.
      /// </summary>
      private string intituleOnLine = "";
      private string intituleOffLine = "";
      /// <summary>
      /// Holds the result of the last IsOnline call and stays false until the first check on Enter.
      /// </summary>
      private bool ConnexionOnline;
      private Identification_ePass identification_ePass;

      public DelegateFinConnexion EvenementFinConnexion { get; set; }
      public DelegateParametreConnexion ParametreConnexionAppli { get; set; }
      public List<Identification_ePass> ListeIdent_ePass;
      /// <summary>
      /// Holds the result of the latest connect attempt, so it is an empty instance while a
      /// validation error is being shown.
      /// </summary>
      public Identification_ePass Ident_ePassEncours => identification_ePass;
      public string TypeArchiveApplicatif { get; set; }
      /// <summary>
      /// Must be set before Init, which passes it to the service constructor and reads it for the
      /// environment label.
      /// </summary>
      public Connect_ePassSrv.Env_ePMSI Env_PMSI;
      public bool TestDevel;  
      public ucConnectEpass()
      {
         intituleOnLine = "Veuillez saisir votre identifiant, votre mot de passe et renseigner l’accès au serveur mandataire.";
         intituleOffLine = "Veuillez saisir votre identifiant, votre mot de passe.";

         ListeIdent_ePass = new List<Identification_ePass>();

         InitializeComponent();
      }

      /// <summary>
      /// Throws rather than showing a message, so a host that gives focus before Init gets an
      /// exception.
      /// </summary>
      private void ucConnectEpass_Enter(object sender, EventArgs e)
      {
         if (this.connect_ePassSrv == null || string.IsNullOrEmpty(this.TypeArchiveApplicatif))
         {
            throw new Exception("L'initialisation du contrôle ePass n'a pas été effectuée");
         }
         GestionInterface(true);
      }


      /// <summary>
      /// Passes a null list, leaving the service to supply the identification list.
      /// </summary>
      public void Init(string typeArchiveApplicatif,  string nomPlateforme, string nomDomainePLAGE= "")
      {
         Init(typeArchiveApplicatif, null, nomPlateforme, nomDomainePLAGE);
      }
      public void Init(string typeArchiveApplicatif, List<Identification_ePass> lstIdent_ePass,  string nomPlateforme, string nomDomainePLAGE= "")
      {
         try
         {
            this.TypeArchiveApplicatif = typeArchiveApplicatif;  
            this.connect_ePassSrv = new Connect_ePassSrv(TypeArchiveApplicatif, lstIdent_ePass, Env_PMSI, nomPlateforme, nomDomainePLAGE);

            // The public list is replaced by the service's list, so a list assigned earlier from
            // outside is discarded.
            this.ListeIdent_ePass = connect_ePassSrv.ListeIdent_ePass;

            // The platform name is appended to the current text, so calling Init twice shows the
            // name twice.
            label_Plate_Forme.Text = label_Plate_Forme.Text + " " + nomPlateforme;
            // With nomPlateforme "X", the online prompt's "...renseigner l’accès au serveur
            // mandataire." becomes "...renseigner l’accès Hors-Ligne à X."
            intituleOffLine = intituleOnLine.Replace("accès au serveur mandataire", "accès Hors-Ligne à "+ nomPlateforme);


            labEnvironnement.Visible = false;
            // The environment label appears only when the enum's numeric value is non-zero.
            if ((int)Env_PMSI != 0)
            {
               labEnvironnement.Visible = true;
               labEnvironnement.Text = "Connexion pour l'environnement " + Env_PMSI.ToString() + " en cours";
            }

         }
         catch (Exception e)
         {
            throw e;
         }

      }

      private void GestionInterface(bool bVerfConnexionOnline)
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;

            if (bVerfConnexionOnline)
            {
               // The connection is tested only when the flag is true; TextChanged passes false so
               // typing never triggers a network check.
               this.ConnexionOnline = this.connect_ePassSrv.IsOnline();
               if (!this.ConnexionOnline)
                  MessageBox.Show("Pas de connexion Internet", "Accès PSPL");
            }

            if (this.ConnexionOnline)
            {
               lblConnexion.Text = this.intituleOnLine;
               lblConnexion.Font = new Font(lblConnexion.Font.Name, 11);
               txtCheminProxy.Enabled = false;
               txtCheminDomaine.Enabled = false;
               btnCheminFichier.Visible = false;
            }
            else
            {
               lblConnexion.Text = this.intituleOffLine;
               lblConnexion.Font = new Font(lblConnexion.Font.Name, 10);
               txtCheminProxy.Enabled = true;
               txtCheminDomaine.Enabled = true;
               btnCheminFichier.Visible = true;
            }

            // Red asterisks mark the mandatory fields that are still empty.
            lblIdentifiant.Visible = string.IsNullOrEmpty(txtIdentifiant.Text) ? true : false;
            lblMotDePasse.Visible = string.IsNullOrEmpty(txtMotDePasse.Text) ? true : false;

            // When online, or when the typed identifier matches a stored entry, the proxy and file
            // paths are not required, so their asterisks stay hidden.
            if (this.ConnexionOnline || this.IdentifiantTrouveDansListe())
            {
               lblCheminProxy.Visible = false;
               lblCheminDomaine.Visible = false;
            }
            else
            {
               lblCheminProxy.Visible = string.IsNullOrEmpty(txtCheminProxy.Text) ? true : false;
               lblCheminDomaine.Visible = string.IsNullOrEmpty(txtCheminDomaine.Text) ? true : false;
            }
         }
         catch (Exception ee)
         {
            throw ee;
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }
      }
      /// <summary>
      /// Signals problems by throwing, never by returning false; btnConnexion_Click turns the
      /// exception message into a message box.
      /// </summary>
      private bool TestIdentifiantMotDePasse()
      {
         if (string.IsNullOrEmpty(txtIdentifiant.Text.Trim())) throw new Exception("Veuillez saisir votre identifiant.");

         if (string.IsNullOrEmpty(txtMotDePasse.Text.Trim())) throw new Exception("Veuillez saisir votre mot de passe.");

         if (!this.ConnexionOnline)
         {
            // Offline, a known identifier is enough and the two path fields are not checked.
            if (this.IdentifiantTrouveDansListe()) return true;
            if (string.IsNullOrEmpty(txtCheminProxy.Text.Trim())) throw new Exception("Veuillez saisir le chemin du serveur mandataire.");
            if (string.IsNullOrEmpty(txtCheminDomaine.Text.Trim())) throw new Exception("Veuillez saisir le chemin du fichier.");
         }

         return true;
      }
      private bool IdentifiantTrouveDansListe()
      {
         // The identifier is trimmed before the lookup, so surrounding spaces do not prevent a
         // match.
         if (connect_ePassSrv.RechercherIdentDansListe(txtIdentifiant.Text.Trim(), TypeArchiveApplicatif) != null) return true;

         return false;
      }

      private void lblConfigProxy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         try
         {
            // A host-supplied delegate replaces the built-in proxy dialog entirely.
            if (this.ParametreConnexionAppli != null)
            {
               this.ParametreConnexionAppli();
            }
            else
            {
               CheckForUpdatesProxyAuthenticationForm frm = new CheckForUpdatesProxyAuthenticationForm();
               frm.ShowDialog();
               frm.Dispose();
            }
            // The connection is checked again afterwards because the proxy settings may have
            // changed.
            GestionInterface(true);
         }
         catch (Exception ee)
         {
            MessageBox.Show(ee.Message);
         }
      }

      private void btnConnexion_Click(object sender, EventArgs e)
      {
         try
         {
            // Reset first so Ident_ePassEncours never keeps a previous attempt's result after a
            // failure.
            identification_ePass = new Identification_ePass();

            if (TestIdentifiantMotDePasse())
            {
               Cursor.Current = Cursors.WaitCursor;

               // All four fields are sent trimmed, including the path fields that are disabled
               // while online.
               identification_ePass = this.connect_ePassSrv.VerifierConnexion(txtIdentifiant.Text.Trim(), txtMotDePasse.Text.Trim(), txtCheminProxy.Text.Trim(), txtCheminDomaine.Text.Trim());

               // Reached only when VerifierConnexion returns without throwing, so the host is told
               // only about completed connections.
               if (EvenementFinConnexion != null)
               {
                  EvenementFinConnexion();
               }
            }
         }
         catch (Exception ee)
         {
            Cursor.Current = Cursors.Default;
            MessageBox.Show(ee.Message, "Connexion PSPL");
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }
      }

      /// <summary>
      /// Shared by the identifier, password, proxy and file boxes to keep the asterisks and layout
      /// current.
      /// </summary>
      private void txtIdentifiantMotDePasse_TextChanged(object sender, EventArgs e)
      {
         GestionInterface(false);
      }


      private void btnRechercherFichier_Click(object sender, EventArgs e)
      {
         OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
         if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
         {
            // The chosen file's full path goes into the file field, which fires TextChanged and
            // refreshes the asterisks.
            txtCheminDomaine.Text = OpenFileDialog1.FileName;
         }
         OpenFileDialog1.Dispose();
      }
      
      /// <summary>
      /// Hooked only to the identifier and password boxes; Return submits once both are filled.
      /// </summary>
      private void textBox_KeyUp(object sender, KeyEventArgs e)
      {
         if (e.KeyCode==Keys.Return && !string.IsNullOrEmpty(txtMotDePasse.Text) && !string.IsNullOrEmpty(txtIdentifiant.Text))
         {
            btnConnexion.Focus(); // Focus à mettre sinon la vérification mot de passe se fait avec MDP vide
            btnConnexion_Click(this, new EventArgs()); 
         }
      }


      #region Code généré par le Concepteur de composants 

      /// <summary> 
      /// Libérer les ressources utilisées.
      /// </summary>
      /// <param name="disposing">True si les ressources managées doivent être supprimées ; sinon False.</param>
      protected override void Dispose(bool disposing)
      {
         // Managed child resources are released only on an explicit Dispose, not during
         // finalization.
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      /// <summary> 
      /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
      /// le contenu de cette méthode avec l'éditeur de code.
      /// </summary>
      private void InitializeComponent()
      {
         this.lblConnexion = new Label();
         this.Label1 = new Label();
         this.txtIdentifiant = new TextBox();
         this.txtMotDePasse = new TextBox();
         this.Label4 = new Label();
         this.txtCheminProxy = new TextBox();
         this.Label2 = new Label();
         this.txtCheminDomaine = new TextBox();
         this.label_Plate_Forme = new Label();
         this.lienConfigProxy = new LinkLabel();
         this.lblIdentifiant = new Label();
         this.lblMotDePasse = new Label();
         this.lblCheminProxy = new Label();
         this.lblCheminDomaine = new Label();
         this.labEnvironnement = new Label();
         this.btnCheminFichier = new Quatevia.ePMSI.UI.eButton();
         this.btnConnexion = new Quatevia.ePMSI.UI.eButton();
         this.SuspendLayout();
         // 
         // lblConnexion
         // 
         this.lblConnexion.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
         this.lblConnexion.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblConnexion.Location = new Point(3, 0);
         this.lblConnexion.Name = "lblConnexion";
         this.lblConnexion.Size = new Size(674, 73);
         this.lblConnexion.TabIndex = 0;
         this.lblConnexion.Text = "Connexion PSPL";
         this.lblConnexion.TextAlign = ContentAlignment.MiddleCenter;
         // 
         // Label1
         // 
         this.Label1.AutoSize = true;
         this.Label1.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.Label1.Location = new Point(4, 85);
         this.Label1.Name = "Label1";
         this.Label1.Size = new Size(109, 17);
         this.Label1.TabIndex = 1;
         this.Label1.Text = "Identifiant ePass";
         // 
         // txtIdentifiant
         // 
         this.txtIdentifiant.Location = new Point(243, 86);
         this.txtIdentifiant.Name = "txtIdentifiant";
         this.txtIdentifiant.Size = new Size(312, 20);
         this.txtIdentifiant.TabIndex = 1;
         this.txtIdentifiant.TextChanged += new EventHandler(this.txtIdentifiantMotDePasse_TextChanged);
         this.txtIdentifiant.KeyUp += new KeyEventHandler(this.textBox_KeyUp);
         // 
         // txtMotDePasse
         // 
         this.txtMotDePasse.Location = new Point(243, 122);
         this.txtMotDePasse.Name = "txtMotDePasse";
         this.txtMotDePasse.PasswordChar = '*';
         this.txtMotDePasse.Size = new Size(312, 20);
         this.txtMotDePasse.TabIndex = 2;
         this.txtMotDePasse.TextChanged += new EventHandler(this.txtIdentifiantMotDePasse_TextChanged);
         this.txtMotDePasse.KeyUp += new KeyEventHandler(this.textBox_KeyUp);
         // 
         // Label4
         // 
         this.Label4.AutoSize = true;
         this.Label4.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.Label4.Location = new Point(4, 124);
         this.Label4.Name = "Label4";
         this.Label4.Size = new Size(133, 17);
         this.Label4.TabIndex = 6;
         this.Label4.Text = "Mot de passe ePass";
         // 
         // txtCheminProxy
         // 
         this.txtCheminProxy.Location = new Point(243, 162);
         this.txtCheminProxy.Name = "txtCheminProxy";
         this.txtCheminProxy.Size = new Size(312, 20);
         this.txtCheminProxy.TabIndex = 3;
         this.txtCheminProxy.TextChanged += new EventHandler(this.txtIdentifiantMotDePasse_TextChanged);
         // 
         // Label2
         // 
         this.Label2.AutoSize = true;
         this.Label2.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.Label2.Location = new Point(4, 162);
         this.Label2.Name = "Label2";
         this.Label2.Size = new Size(232, 17);
         this.Label2.TabIndex = 8;
         this.Label2.Text = "Chemin du certificat de l\'ordinateur";
         // 
         // txtCheminDomaine
         // 
         this.txtCheminDomaine.Location = new Point(243, 200);
         this.txtCheminDomaine.Name = "txtCheminDomaine";
         this.txtCheminDomaine.Size = new Size(312, 20);
         this.txtCheminDomaine.TabIndex = 4;
         this.txtCheminDomaine.TextChanged += new EventHandler(this.txtIdentifiantMotDePasse_TextChanged);
         // 
         // label_Plate_Forme
         // 
         this.label_Plate_Forme.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.label_Plate_Forme.Location = new Point(4, 199);
         this.label_Plate_Forme.Name = "label_Plate_Forme";
         this.label_Plate_Forme.Size = new Size(248, 34);
         this.label_Plate_Forme.TabIndex = 10;
         this.label_Plate_Forme.Text = "Chemin du serveur mandataire";
         // 
         // lienConfigProxy
         // 
         this.lienConfigProxy.AutoSize = true;
         this.lienConfigProxy.Location = new Point(491, 260);
         this.lienConfigProxy.Name = "lienConfigProxy";
         this.lienConfigProxy.Size = new Size(127, 13);
         this.lienConfigProxy.TabIndex = 12;
         this.lienConfigProxy.TabStop = true;
         this.lienConfigProxy.Text = "Test du serveur mandataire";
         this.lienConfigProxy.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblConfigProxy_LinkClicked);
         // 
         // lblIdentifiant
         // 
         this.lblIdentifiant.AutoSize = true;
         this.lblIdentifiant.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         this.lblIdentifiant.ForeColor = Color.Red;
         this.lblIdentifiant.Location = new Point(558, 86);
         this.lblIdentifiant.Name = "lblIdentifiant";
         this.lblIdentifiant.Size = new Size(14, 17);
         this.lblIdentifiant.TabIndex = 14;
         this.lblIdentifiant.Text = "*";
         // 
         // lblMotDePasse
         // 
         this.lblMotDePasse.AutoSize = true;
         this.lblMotDePasse.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         this.lblMotDePasse.ForeColor = Color.Red;
         this.lblMotDePasse.Location = new Point(558, 122);
         this.lblMotDePasse.Name = "lblMotDePasse";
         this.lblMotDePasse.Size = new Size(14, 17);
         this.lblMotDePasse.TabIndex = 15;
         this.lblMotDePasse.Text = "*";
         // 
         // lblCheminProxy
         // 
         this.lblCheminProxy.AutoSize = true;
         this.lblCheminProxy.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         this.lblCheminProxy.ForeColor = Color.Red;
         this.lblCheminProxy.Location = new Point(558, 164);
         this.lblCheminProxy.Name = "lblCheminProxy";
         this.lblCheminProxy.Size = new Size(14, 17);
         this.lblCheminProxy.TabIndex = 16;
         this.lblCheminProxy.Text = "*";
         // 
         // lblCheminDomaine
         // 
         this.lblCheminDomaine.AutoSize = true;
         this.lblCheminDomaine.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         this.lblCheminDomaine.ForeColor = Color.Red;
         this.lblCheminDomaine.Location = new Point(558, 199);
         this.lblCheminDomaine.Name = "lblCheminDomaine";
         this.lblCheminDomaine.Size = new Size(14, 17);
         this.lblCheminDomaine.TabIndex = 17;
         this.lblCheminDomaine.Text = "*";
         // 
         // labEnvironnement
         // 
         this.labEnvironnement.AutoSize = true;
         this.labEnvironnement.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.labEnvironnement.Location = new Point(152, 258);
         this.labEnvironnement.Name = "labEnvironnement";
         this.labEnvironnement.Size = new Size(85, 17);
         this.labEnvironnement.TabIndex = 18;
         this.labEnvironnement.Text = "labEnvPMSI";
         // 
         // btnCheminFichier
         // 
         this.btnCheminFichier.BackColor = Color.Transparent;
         this.btnCheminFichier.GradientBottomColor = Color.Transparent;
         this.btnCheminFichier.GradientTopColor = Color.FromArgb(78, 47, 79);
         this.btnCheminFichier.FlatAppearance.BorderColor = SystemColors.Control;
         this.btnCheminFichier.FlatAppearance.BorderSize = 0;
         this.btnCheminFichier.FlatStyle = FlatStyle.Flat;
         this.btnCheminFichier.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.btnCheminFichier.Location = new Point(583, 195);
         this.btnCheminFichier.Name = "btnCheminFichier";
         this.btnCheminFichier.GradientBottomColorMouseOver = Color.Transparent;
         this.btnCheminFichier.GradientTopColorMouseOver = Color.FromArgb(78, 47, 79);
         this.btnCheminFichier.ButtonTextColor = Color.White;
         this.btnCheminFichier.Size = new Size(80, 31);
         this.btnCheminFichier.TabIndex = 5;
         this.btnCheminFichier.Text = "Parcourir";
         this.btnCheminFichier.TextColorMouseDown = Color.White;
         this.btnCheminFichier.UseVisualStyleBackColor = false;
         this.btnCheminFichier.Click += new EventHandler(this.btnRechercherFichier_Click);
         // 
         // btnConnexion
         // 
         this.btnConnexion.BackColor = Color.Transparent;
         this.btnConnexion.GradientBottomColor = Color.Transparent;
         this.btnConnexion.GradientTopColor = Color.FromArgb(78, 47, 79);
         this.btnConnexion.FlatAppearance.BorderSize = 0;
         this.btnConnexion.FlatStyle = FlatStyle.Flat;
         this.btnConnexion.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         this.btnConnexion.Location = new Point(274, 247);
         this.btnConnexion.Name = "btnConnexion";
         this.btnConnexion.GradientBottomColorMouseOver = Color.Transparent;
         this.btnConnexion.GradientTopColorMouseOver = Color.FromArgb(78, 47, 79);
         this.btnConnexion.ButtonTextColor = Color.White;
         this.btnConnexion.Size = new Size(166, 35);
         this.btnConnexion.TabIndex = 10;
         this.btnConnexion.Text = "Connexion PSPL";
         this.btnConnexion.TextColorMouseDown = Color.White;
         this.btnConnexion.UseVisualStyleBackColor = false;
         this.btnConnexion.Click += new EventHandler(this.btnConnexion_Click);
         // 
         // ucConnectEpass
         // 
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.BackColor = Color.Transparent;
         this.Controls.Add(this.labEnvironnement);
         this.Controls.Add(this.lblCheminDomaine);
         this.Controls.Add(this.lblCheminProxy);
         this.Controls.Add(this.lblMotDePasse);
         this.Controls.Add(this.lblIdentifiant);
         this.Controls.Add(this.btnCheminFichier);
         this.Controls.Add(this.lienConfigProxy);
         this.Controls.Add(this.txtCheminDomaine);
         this.Controls.Add(this.label_Plate_Forme);
         this.Controls.Add(this.txtCheminProxy);
         this.Controls.Add(this.Label2);
         this.Controls.Add(this.txtMotDePasse);
         this.Controls.Add(this.Label4);
         this.Controls.Add(this.btnConnexion);
         this.Controls.Add(this.txtIdentifiant);
         this.Controls.Add(this.Label1);
         this.Controls.Add(this.lblConnexion);
         this.Name = "ucConnectEpass";
         this.Size = new Size(689, 285);
         this.Enter += new EventHandler(this.ucConnectEpass_Enter);
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private IContainer components;


      private Label lblConnexion;
      private Label Label1;
      private TextBox txtIdentifiant;
      private TextBox txtMotDePasse;
      private Label Label4;
      private eButton btnCheminFichier;
      private TextBox txtCheminDomaine;
      private Label Label2;
      private TextBox txtCheminProxy;
      private Label label_Plate_Forme;
      private eButton btnConnexion;
      private LinkLabel lienConfigProxy;
      /// <summary>
      /// The four red asterisk labels are toggled by GestionInterface to mark required fields.
      /// </summary>
      private Label lblIdentifiant;
      private Label lblMotDePasse;
      private Label lblCheminProxy;
      private Label lblCheminDomaine;
      /// <summary>
      /// Hidden by Init unless a non-zero environment is set.
      /// </summary>
      private Label labEnvironnement;

      #endregion
   }
}
