/*
 * Builds the TransMRC export archive on top of ePOPArchive. Creer first calls CreerFichierVer,
 * which clears Rep.Exporter and writes the version file. It then calls GenererFichierExport, which
 * fills the archive header. That method resets the export and temporary zip folders, calls
 * PrepareExport to copy the MRC output next to the version file and add every file in the folder,
 * and then calls construitArchive. Data passes through static Moteur fields: CreerFichierVer sets
 * fichierExport (the archive path) and SignatureSvg (the ArchiveID), so it must run first. It also
 * needs Moteur.nomSauvIn, which Sauvegarde.CalculeNomSvg sets. Failures are shown in a message box
 * and reported as false.
 */
using System;
using System.Text;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Quatevia.ePMSI;
using Quatevia.Outils.Crypto;


namespace Quatevia.Lets.TransMRC.Metier
{
    public class Export:ePOPArchive
    {
        public Export()
            : base()
        {

        }

        /// <summary>
        /// Créer le fichier Zip d'export
        /// </summary>
        public bool Creer()
        {
            try
            {
                // This call sets Moteur.fichierExport and Moteur.SignatureSvg, which
                // GenererFichierExport reads. If it throws, the catch below runs after
                // CreerFichierVer has already shown its own message.
                CreerFichierVer();

                if (!GenererFichierExport())
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Cst.Msg.PbCreationZipExport + System.Environment.NewLine + System.Environment.NewLine + ex.Message, Cst.Titre.ExportCree, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

        }

        /// <summary>
        /// Méthode qui permet de créer le fichier .ver d'export
        /// </summary>
        public void CreerFichierVer()
        {
            StreamWriter sw = null;

            try
            {
                // The path of the version file and later of the archive. For example, a root of
                // "R." gives "<RepTravail>exporter\R.datexp_mrc_ver".
                Moteur.fichierExport = Rep.Exporter + Moteur.RacineNomFichierTraitement + Cst.App.nomFicVer;

                // The folder must hold only this run's files, because PrepareExport adds every
                // file found in it to the archive.
                if (Directory.Exists(Rep.Exporter))
                {
                    Utilite.Util.SupprDoss(Rep.Exporter);
                }
                else
                {
                    Directory.CreateDirectory(Rep.Exporter);
                }

                //Met à jour la signature des sauvegardes
                Moteur.SignatureSvg = Utilite.Util.CalculeSignatureSauvegardes();

                // Opened with append false, so an existing file is overwritten. Encoding.Default
                // is the system ANSI code page. Three lines follow: the signature, the NOM_ARCHIVE
                // line and the VERSION_TRANSMRC line.
                sw = new StreamWriter(Moteur.fichierExport, false, Encoding.Default);
                // Signature
                sw.WriteLine(Moteur.SignatureSvg);
                // Nom des archives
                string nomsSauv = "NOM_ARCHIVE;" + Moteur.nomSauvIn.Substring(0, Moteur.nomSauvIn.LastIndexOf(".in.zip"));
                // The input backup name loses its suffix. For example,
                // "R14062006173016.transMRC.in.zip" becomes "R14062006173016.transMRC". A name
                // without ".in.zip" gives -1 to Substring, which throws, and a null name throws as
                // well.
                sw.WriteLine(nomsSauv);
                // Version de l'application
                string versionTransMrc = "VERSION_TRANSMRC;" + Application.ProductVersion;
                sw.WriteLine(versionTransMrc);

            }
            catch (Exception ex)
            {
                string MsgErreur = "Une erreur s'est produite lors la création du fichier d'information du traitement, pour le fichier d'export du traitement de fusion. ";
                MsgErreur += "L'erreur est la suivante : " + Environment.NewLine + Environment.NewLine + ex.Message;

                string titre = "TransMRC - Création du fichier .ver";
                MessageBox.Show(MsgErreur, titre, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Rethrown after this method's own message, so Creer also reports the failure and
                // returns false.
                throw ex;
            }
            finally
            {
                // Closing in finally releases the file handle even when a write fails.
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Prépare les fichiers à intégrer dans l'archive d'export
        /// </summary>
        public bool PrepareExport()
        {
            try
            {
                // File.Copy without overwrite throws if the target exists; CreerFichierVer has
                // just reset Rep.Exporter, so the target is not already there. The copy is named
                // with the processing root followed by ExtensionN99041Datexp.
                File.Copy(Moteur.FichierMRCSortie, Rep.Exporter + Moteur.RacineNomFichierTraitement + Moteur.ExtensionN99041Datexp);

                // Every file present is added, the version file included.
                string[] filePaths = Directory.GetFiles(Rep.Exporter);

                if (filePaths.Length != 0)
                {
                    for (int i = 0; i < filePaths.Length; i++)
                    {
                        ajoutFichier(filePaths[i]);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Problème lors de la génération du fichier d'export du traitement. L'erreur est la suivante : "
                     + Environment.NewLine + Environment.NewLine + ex.Message, "TransMRC - Génération du fichier d'export",
                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Méthode qui permet de générer le fichier d'export
        /// </summary>
        /// <returns></returns>
        public bool GenererFichierExport()
        {
            try
            {
                // Header fields come from Moteur. ArchiveFilePath is the version-file path and
                // ArchiveID is the signature, both set by CreerFichierVer.
                Finess = Moteur.Finess;
                Annee = Moteur.anneeTransmission;
                Periode = "998";
                ArchiveFilePath = Moteur.fichierExport;
                ApplicationCible = "mat2a-stc";
                ChampPMSI = "mco";
                Statut = Moteur.StatutEtablissement;
                TypeArchive = Cst.App.typeArchive;
                // If the product name has no key in appSettings, the lookup yields null, which
                // concatenates as an empty string. The header is then just " " followed by the
                // version.
                ApplicationGeneratrice = ConfigurationManager.AppSettings[Application.ProductName] + " " + Application.ProductVersion;
                SignatureApplicationGeneratrice = Moteur.SignatureApplication;
                NbPartiesArchive = "1";
                NumeroArchive = "0";
                DatafileName = "data.zip";
                ArchiveID = Moteur.SignatureSvg;

                // Création des répertoires si nécessaire
                if (Directory.Exists(Rep.Export))
                {
                    Utilite.Util.SupprDoss(Rep.Export);
                }
                else
                {
                    Directory.CreateDirectory(Rep.Export);
                }

                // Scratch folder for construitArchive, placed under Rep.Wks.
                string repTempZip = Rep.Wks + "zip\\";
                if (Directory.Exists(repTempZip)) // S'il existe, on le supprime
                {
                    Utilite.Util.SupprDoss(repTempZip);
                }
                else // sinon il est créé
                {
                    Directory.CreateDirectory(repTempZip);
                }

                // Must be set before PrepareExport and construitArchive run.
                RepertoireTemporaire = repTempZip; // On donne le répertoire temporaire de fonctionnement dans le moteur
                // On failure PrepareExport shows its own message, and no archive is built.
                if (!PrepareExport())
                    return false;

                construitArchive();

                // Directory.Delete without recursion throws if the folder still holds files. The
                // catch then shows the zip message and returns false.
                if (Directory.Exists(repTempZip))
                {
                    Directory.Delete(repTempZip);
                }

                return true;

            }           
            catch (Exception ex)
            {
                MessageBox.Show(Cst.Msg.PbCreationZipExport + System.Environment.NewLine + System.Environment.NewLine + ex.Message, Cst.Titre.ExportCree, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

        }

        /// <summary>
        /// Méthode qui exporte un fichier via le Basket e-POP
        /// </summary>
        /// <param name="repExport"></param>
        /// <param name="ficExport"></param>
        public static bool ExportBasket(string repExport, string ficExport)
        {
            // Independent of the instance archive. Any exception from adding the file or exporting
            // it is shown and turned into false.
            Basket basket = new Basket("");

            try
            {
                basket.AddFile(ficExport);
                basket.Export(repExport);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Cst.Msg.PbCreationExportBasket + System.Environment.NewLine + System.Environment.NewLine + ex.Message, Cst.Titre.ExportCree, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
