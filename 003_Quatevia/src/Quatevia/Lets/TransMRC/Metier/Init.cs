/*
 * Startup setup for the TransMRC engine. InitialiserRepTravailSvg picks the working folder, either
 * from allusers.par beside the executable or under AppData. It creates that folder and an empty
 * INI file if they are missing, and stores the INI path in Moteur.FichierIniTransMRC.
 * InitialiserMoteur then calls LireParametrage, which copies the Finess, input-file and status
 * values from that INI into Moteur. The folder step must come first, since the reads use the path
 * it sets. Each failure is shown in a message box and returned as false.
 */
using Quatevia.Pmsi.Commun.Ini;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Quatevia.Lets.TransMRC.Metier
{
    public class Init
    {
        public static bool InitialiserMoteur()
        {
            IniFile ini = new IniFile(Moteur.FichierIniTransMRC);

            // LireParametrage shows its own message when it catches an exception, so that case
            // produces two boxes.
            if (!LireParametrage())
            {
                MessageBox.Show("Problème lors de la lecture du paramétrage de l'application", "TransMRC - Initialisation du moteur de traitement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Méthode qui lit la section Param dans le fichier .ini de TransMRC
        /// </summary>
        public static bool LireParametrage()
        {
            try
            {
                IniFile ini1 = new IniFile(Moteur.FichierIniTransMRC);

                // Moteur.VerifSaisie rereads Finess and FichierMRCEntree later and refuses empty
                // values.
                Moteur.Finess = ini1.Lit(Cst.Param.Section.Param, Cst.Param.Element.Finess);
                Moteur.FichierMRCEntree = ini1.Lit(Cst.Param.Section.Param, Cst.Param.Element.FichierMRCEntree);
                // Becomes the Statut header of the export archive.
                Moteur.StatutEtablissement = ini1.Lit(Cst.Param.Section.Param, Cst.Param.Element.Statut);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Problème lors de la lecture du paramétrage de l'application. "
                    + "L'erreur est la suivante : "
                    + Environment.NewLine + Environment.NewLine + ex.Message, "TransMRC - Lecture du paramétrage de l'application ",
                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Permet d'initialiser le répertoire utilisé pour les fichiers de sauvegarde et de paramétrage
        /// </summary>
        /// <returns>True si l'opération s'est bien déroulée</returns>
        public static bool InitialiserRepTravailSvg()
        {
            try
            {
                //Chargement du fichier allUsers pour recalcul des répertoires
                if (File.Exists(Fic.allUsers))
                {
                    string nouveauRepTra;

                    // Reads the RepTravail key from the Param section of allusers.par.
                    nouveauRepTra = GestionIni.Appli.Lit(Fic.allUsers, Cst.Param.Section.Param, Cst.Param.Element.RepTravail);
                    // Every sub-folder name is appended directly to it, so it gets its trailing
                    // backslash; an empty value keeps the AppData folder.
                    if (string.IsNullOrEmpty(nouveauRepTra))
                        Rep.RecalculeRepertoire();
                    else
                        Rep.RecalculeRepertoire(nouveauRepTra.TrimEnd('\\') + "\\");
                }
                else
                {
                    //Sauvegarde de l'AppData
                    Rep.RecalculeRepertoire();
                }

                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(Rep.RepTravail))
                {
                    Directory.CreateDirectory(Rep.RepTravail);
                }

                // For example, a working folder of "D:\Data\" gives "D:\Data\TransMRC.ini".
                Moteur.FichierIniTransMRC = Rep.RepTravail + Cst.App.nomFichierIni;

                // An empty INI is created only when none exists, so later IniFile reads have a
                // file to open; existing settings are kept.
                if (!File.Exists(Moteur.FichierIniTransMRC))
                {
                    StreamWriter w = new StreamWriter(Moteur.FichierIniTransMRC, false, Encoding.Default);
                    w.Close();
                }

                return true;
            }
            catch (Exception ex)
            {

                MessageBox.Show("Problème lors de l'initialisation du répertoire de travail. "
                    + "L'erreur est la suivante : "
                    + Environment.NewLine + Environment.NewLine + ex.Message, "TransMRC - Initialisation des répertoires ",
                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
