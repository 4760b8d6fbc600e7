using System;
using System.IO;
using Quatevia.Outils.ZipLib;
using Quatevia.Pmsi.Commun.Ini;
using Quatevia.Outils.Crypto;
using System.Windows.Forms;

namespace Quatevia.Lets.TransMRC.Metier
{
    public class Sauvegarde : QuateviaZipNetLib
    {
        private string _repSauvegardeLamda = String.Empty;

        public string signDatim { get; set; }

        public string SignatureCNAM { get; set; }

        public string repSauvegardeLamda
        {
            get { return _repSauvegardeLamda; }
            set { _repSauvegardeLamda = value; }
        }

        /// <summary>
        /// Calcule la signature de la sauvegarde en cours
        /// </summary>
        public void CalculeNomSvg()
        {
            // The timestamp makes each backup name unique to the second.
            string dateHeurTT = CalcDateHeurTt();

            // Construction du nom des fichiers
            string racineSvgTot = Moteur.RacineNomFichierTraitement + dateHeurTT;
            // Paired names: ".transMRC.in.zip" and ".transMRC.out.zip" share the same root, and
            // Export trims the ".in.zip" part for NOM_ARCHIVE.
            Moteur.nomSauvIn = racineSvgTot + ".transMRC.in.zip";
            Moteur.nomSauvOut = racineSvgTot + ".transMRC.out.zip";
        }
        
        /// <summary>
        /// Cette méthode renvoie la date et l'heure actuelle en chaine de caractères au format :
        /// jjmmaaaaHHmmss , par exemple : 14062006173016
        /// </summary>
        /// <returns>Date au format : dd + mm + aaaa + hh + mm + ss</returns>
        private string CalcDateHeurTt()
        {
            char[] separateur = new char[2];
            DateTime dateHeurTT = DateTime.Now;

            // on les caractères séparateurs
            separateur[0] = '/';
            separateur[1] = ':';


            // Splits the short date of the current culture. The day-month-year order in the result
            // holds only for cultures that print dd/MM/yyyy; for example, 14/06/2006 17:30:16
            // gives 14062006173016.
            string[] tabdate = (dateHeurTT.Date.ToString("d")).Split(separateur);

            return tabdate[0].PadLeft(2, '0') + tabdate[1].PadLeft(2, '0') + tabdate[2].PadLeft(4, '0') +
                dateHeurTT.Hour.ToString().PadLeft(2, '0') + dateHeurTT.Minute.ToString().PadLeft(2, '0') +
                dateHeurTT.Second.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Méthode d'ajout de fichier pour sauvegarde
        /// </summary>
        /// <param name="dirIn"></param>
        /// <param name="ficAjoute"></param>
        public void AjoutSauvegarde(string dirIn, string ficAjoute)
        {
            FileInfo fiAjout = new FileInfo(ficAjoute);
            // Overwrites any file of the same name already in dirIn.
            File.Copy(fiAjout.FullName, dirIn + "\\" + fiAjout.Name, true);
        }
        /// <summary>
        /// Méthode de création des répertoires de sauvegarde
        /// </summary>
        public void CreerSauvegarde()
        {
            try
            {
                CalculeNomSvg();

                if (!Directory.Exists(Moteur.RepSauvIn))
                {
                    Directory.CreateDirectory(Moteur.RepSauvIn);
                }
                else
                {
                    // Recreated empty on each run, so each zip holds only this run's files.
                    Directory.Delete(Moteur.RepSauvIn, true);
                    Directory.CreateDirectory(Moteur.RepSauvIn);
                }

                if (!Directory.Exists(Moteur.RepSauvOut))
                {
                    Directory.CreateDirectory(Moteur.RepSauvOut);
                }
                else
                {
                    Directory.Delete(Moteur.RepSauvOut, true);
                    Directory.CreateDirectory(Moteur.RepSauvOut);
                }

                //Récupération du nom complet des fichiers à sauvegarder
                string extMrc = Cst.refEnquete.ToLower();

                string nomFichierMRCEntree = Moteur.RepSauvIn + Moteur.RacineNomFichierTraitement + extMrc + ".txt";
                string nomFichierMRCSortie = Moteur.RepSauvOut + Moteur.RacineNomFichierTraitement + extMrc + ".txt";
                string nomFichierLog = Moteur.RepSauvOut + "MRC.log.txt";

                //Copie des fichiers vers les répertoires de travail
                File.Copy(Moteur.FichierMRCEntree, nomFichierMRCEntree);
                File.Copy(Moteur.FichierMRCSortie, nomFichierMRCSortie);
                // Moteur.ficLogMRC must be set before the call, or the copy fails.
                File.Copy(Moteur.ficLogMRC, nomFichierLog);

                //Vérification de l'existence du répertoire de sauvegarde
                if (!Directory.Exists(Rep.RepSauvegarde))
                {
                    Directory.CreateDirectory(Rep.RepSauvegarde);
                }

                // Construction du fichier zip SauvIn
                FolderToZip = Moteur.RepSauvIn;
                ZipFileName = Rep.RepSauvegarde + Moteur.nomSauvIn;
                ZipFolder();

                // Construction du fichier zip SauvOut
                FolderToZip = Moteur.RepSauvOut;
                ZipFileName = Rep.RepSauvegarde + Moteur.nomSauvOut;
                ZipFolder();
            }
            catch (Exception ex)
            {
                // Keeps only the inner exception of the caught one; the message carries the
                // original text.
                throw new Exception("Problème dans la création des fichiers de sauvegarde" + Environment.NewLine + ex.Message, ex.InnerException);
            }
        }
    }
}
