using System.Collections.Generic;
using System.Linq;
using Quatevia.Pmsi.Commun.Ini;
using System;
using System.Windows.Forms;
using Quatevia.ControlFiness;

namespace Quatevia.Lets.TransMRC.Metier
{
    public class Moteur
    {
        /// <summary>
        /// Built when the class is first used, before Init sets FichierIniTransMRC: VerifSaisie
        /// opens it again on the path Init set.
        /// </summary>
        static IniFile iniUI = new IniFile(FichierIniTransMRC);

        public enum enumStatut { dgf, oqn };

        public static string FicN99041_exp = "n99041_exp.txt";
        public static string ExtensionN99041Datexp = "n99041.datexp";

        //Fichier de configuration
        private static string _fichierIniTransMRC;
        private static string _ficGuideUtilisation = string.Empty;
        /// <summary>
        /// Transmission year: used to filter the facility reference and sent as the archive year.
        /// The error message in ControleFiness quotes the same year as a literal.
        /// </summary>
        public static string anneeTransmission = "2020";

        /// <summary>
        /// Evaluated once, from Rep.Wks as it stands when this class is first used.
        /// </summary>
        public static string RepSauvIn = Rep.Wks + "SauvIn\\";
        public static string RepSauvOut = Rep.Wks + "SauvOut\\";
        public static Dictionary<string, string> NomsSauvegardes = new Dictionary<string, string>(); //Paire de fichier SauvIn et SauvOut
        public static Dictionary<string, string> SignaturesSauvegardes = new Dictionary<string, string>();

        private static bool _boolAfficheAideRapide;
        private static bool _boolReinitBase;

        public static bool trtMRC;

        public static string nomEnquete;

        /// <summary>
        /// Nom de l'archive de sauvegarde des fichiers d'entrée
        /// </summary>
        public static string nomSauvIn;

        /// <summary>
        /// Nom de l'archive de sauvegarde des fichiers de sortie
        /// </summary>
        public static string nomSauvOut;

        /// <summary>
        /// Chemin du fichier d'export
        /// </summary>
        public static string fichierExport;

        public static string FichierIniTransMRC
        {
            get { return _fichierIniTransMRC; }
            set { _fichierIniTransMRC = value; }
        }
        public static string FicGuideUtilisation
        {
            get { return _ficGuideUtilisation; }
            set { _ficGuideUtilisation = value; }
        }
        public static bool BoolAfficheAideRapide
        {
            get { return _boolAfficheAideRapide; }
            set { _boolAfficheAideRapide = value; }
        }

        public static bool BoolReinitBase
        {
            get { return _boolReinitBase; }
            set { _boolReinitBase = value; }
        }

        public static string Finess { get; set; }

        /// <summary>
        /// Racine du nom des fichiers du traitement
        /// </summary>
        public static string RacineNomFichierTraitement { get; set; }

        /// <summary>
        /// Statut de l'établissement
        /// </summary>
        public static string StatutEtablissement { get; set; }

        /// <summary>
        ///le nom du fichier d'entrée
        /// </summary>
        public static string FichierMRCEntree { get; set; }

        /// <summary>
        ///le nom du fichier log généré (sortie de tra_mrc)
        /// </summary>
        public static string ficLogMRC { get; set; }

        /// <summary>
        /// Signature du fichier de sauvegarde à l'aide des signatures
        /// </summary>
        public static string SignatureSvg { get; set; }

        /// <summary>
        /// Fichier de signature
        /// </summary>
        public static string FichierSignature { get; set; }

        /// <summary>
        /// Signature de l'application
        /// </summary>
        public static string SignatureApplication { get; set; }

        /// <summary>
        ///le nom du fichier de sortie
        /// </summary>
        public static string FichierMRCSortie { get; set; }

        /// <summary>
        /// Méthode de vérification de la saisie de la transmission
        /// </summary>
        /// <returns></returns>
        public static bool VerifSaisie()
        {
            string titre = "TransMRC - Vérification de la saisie";
            iniUI = new IniFile(FichierIniTransMRC);

            Finess = iniUI.Lit(Cst.Param.Section.Param, Cst.Param.Element.Finess);
            FichierMRCEntree = iniUI.Lit(Cst.Param.Section.Param, Cst.Param.Element.FichierMRCEntree);


            // Both the facility number and the input file must be present before transmission.
            if (String.IsNullOrEmpty(Finess) || String.IsNullOrEmpty(FichierMRCEntree))
            {
                MessageBox.Show("Veuillez vérifier les informations saisies pour la transmission ", titre, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Méthode de vérification que le finess saisi en paramétrage existe bien dans le référentiel finess pour l'année de traitement
        /// </summary>
        /// <returns></returns>
        public static bool ControleFiness()
        {
            string titre = "TransMRC - Contrôle du FINESS de transmission";

            try
            {
                // Accepts the number only if a reference row for this year has Mco set to "O". The
                // first match returns true; no match falls through to the warning.
                foreach (CtrlFiness elFiness in new CtrlFinessSrv(Rep.Ref + "\\" + Cst.App.finessRef).RechListFinessParCol(NomColonne.Finess, Finess).ToList()
                .Where(el => el.Mco == "O" && el.Annee == anneeTransmission))
                {
                    return true;
                }

                MessageBox.Show("Le FINESS renseigné n'appartient pas au référentiel FINESS 2020", titre, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Un problème est survenu lors du contrôle du n° FINESS. L'erreur est la suivante : " + ex.Message, titre, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
