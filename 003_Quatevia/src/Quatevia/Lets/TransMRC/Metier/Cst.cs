/*
 * Constants shared by the TransMRC business classes: file names, INI section and key names, dialog
 * titles and messages, the archive type and file extensions. Nested classes only group them. Init
 * and Moteur read settings through the Param.Section and Param.Element names. Export takes its
 * dialog texts from Msg and Titre, and its archive type and version-file suffix from App. Because
 * every value is const, each Titre string is joined from the TransMRC prefix when the code is
 * compiled.
 */
using Quatevia.Pmsi.Commun.Ini;

namespace Quatevia.Lets.TransMRC.Metier
{
    public class Cst
    {
        /// <summary>
        /// Header line of the survey file: 62 semicolon-separated column names, in the order the
        /// rows must follow.
        /// </summary>
        public const string entete =
            "finess_geo;ipp;IDENQUETE;NUMFICHIER;finess_jur;ddn;sex;date_debut;date_fin;mode_sortie;assu_sant;"
                + "patho_hta;patho_diab;patho_glom;patho_kyst;patho_pyelo;patho_vasc;patho_autr;patho_inco;"
                + "stade_mrc_s1;dfg_s1;date_dfg_s1;prot_u_s1;spot_u_s1;"
                + "stade_mrc_s2;dfg_s2;date_dfg_s2;prot_u_s2;spot_u_s2;"
                + "dfg_prec;date_dfg_prec;com_pres;com_diab;com_tab;com_resp;com_sas;com_o2;com_card;com_coro;com_idm;com_ryth;com_aa;com_aomi;com_avc;com_ait;com_canc;com_hb;"
                + "com_hc;com_cirr;com_hiv;com_sida;com_autr;mob_abm;sit_soc;cs_nephro;cs_diet;cs_ide;cs_so;cs_psy;eval_trans;envoi_synth;envoi_email";

        /// <summary>
        /// Sauvegarde.CreerSauvegarde lowercases this value and appends ".txt" to build the names
        /// of the backed-up input and output files.
        /// </summary>
        public const string refEnquete = "N99041";
        /// <summary>
        /// Prefix joined into each Titre constant, so changing it changes every title built from
        /// it.
        /// </summary>
        public const string TransMRC = "TransMRC - ";
        public const string titreTransMRC = "TransMRC - Transmission des données MRC";

        public class App
        {
            public const string nomManuelUtilisation = "TransMRC.pdf";
            /// <summary>
            /// Init joins it to Rep.RepTravail to form Moteur.FichierIniTransMRC, and Fic joins it
            /// the same way.
            /// </summary>
            public const string nomFichierIni = "TransMRC.ini";
            /// <summary>
            /// Looked up in the startup folder by Init.InitialiserRepTravailSvg, which reads a
            /// RepTravail override from its Param section.
            /// </summary>
            public const string nomFicAllUsers = "allusers.par";
            public const string nomFicAllUsersTxt = "allusers.txt";
            /// <summary>
            /// Copied into the archive's TypeArchive header by Export.GenererFichierExport.
            /// </summary>
            public const string typeArchive = "mrc";
            /// <summary>
            /// Suffix of the version file name written by Export.CreerFichierVer.
            /// </summary>
            public const string nomFicVer = "datexp_mrc_ver";
            /// <summary>
            /// Moteur.ControleFiness opens this file in Rep.Ref to look up the configured FINESS.
            /// </summary>
            public const string finessRef = "finess.ref";
        }

        public class Titre
        {
            /// <summary>
            /// Used as the title of every warning box raised while Export builds the zip and while
            /// it exports a Basket.
            /// </summary>
            public const string ExportCree = TransMRC + "Export : Création du fichier zip d'export";
            public const string CalculVersionLogiciel = TransMRC + "Versionnalisation : Calcul de la version du logiciel";
        }

        public class Param
        {
            public class Section
            {
                /// <summary>
                /// The section read by Init.LireParametrage and Moteur.VerifSaisie. It is also the
                /// section read in allusers.par for RepTravail.
                /// </summary>
                public const string Param = "Param";
                public const string Svg = "Svg";
            }
            public class Element
            {
                public const string Repertoire = "Rep";
                public const string AideRapide = "AideRapide";
                public const string RepTravail = "RepTravail";
                public const string RepSauvegarde = "RepSauvegarde";
                /// <summary>
                /// VerifSaisie rejects an empty value for this key or for FichierMRCEntree.
                /// </summary>
                public const string Finess = "Finess";
                public const string FichierMRCEntree = "FichierMRCEntree";
                /// <summary>
                /// Read into Moteur.StatutEtablissement, which becomes the archive's Statut header.
                /// </summary>
                public const string Statut = "Statut";
            }
        }

        public class Msg
        {
            /// <summary>
            /// Callers append two line breaks and then the exception message.
            /// </summary>
            public const string PbCreationZipExport = "Problème lors de la création du fichier zip d'export : ";
            public const string PbCreationExportBasket = "Problème lors de l'opération d'export du Basket e-POP : ";

            public const string SignatureErronee = "La signature calculée de l'application ne correspond pas à celle définie dans les paramètres";
        }

        //Constantes pour les noms de fichier
        public class Extensions
        {
            public const string FichierRsa = "rsa";
            public const string FichierAno = "ano";
            public const string FichierDiapAnonymise = "diap";
            public const string FichierDmiAnonymise = "dmip";
            public const string FichierIvgAnonymise = "ivg";
            public const string FichierLegAnonymise = "leg";
            public const string FichierMedAnonymise = "med";
            public const string FichierMedAtuAnonymise = "medatu";
            public const string FichierMedThromboAnonymise = "medthrombo";
            public const string FichierPIEAnonymise = "pie";
            public const string FichierPOAnonymise = "porg";
            public const string FichierSTAAnonymise = "sta";
            public const string FichierTRA = "tra.txt";
            public const string FichierUMAnonymise = "ium";
        }

        //Constantes pour les tailles enregistrements des fichiers RSS
        public class Positions
        {
            public const int FillerRsa = 223;
        }
    }
}
