namespace Quatevia.ePMSI
{
    /// <summary>
    /// Noms des éléments d'une archive ePOP et valeurs de son descriptif. Les noms de fichiers
    /// commencent par un séparateur : le répertoire temporaire peut être donné avec ou sans
    /// séparateur final.
    /// </summary>
    public static class Constantes
    {
        /// <summary>Zip enveloppe du zip de données (chiffré quand l'archive l'est), haché dans le fichier de contrôle.</summary>
        public const string ArchiveInfoFile = @"\archive.zip";
        /// <summary>Le chiffré remplace le zip enveloppe sous le même nom.</summary>
        public const string kEPopFile = ArchiveInfoFile;
        /// <summary>Zip des fichiers de données.</summary>
        public const string FichierPopSansManifest = @"\data.zip";
        /// <summary>Descriptif XML de l'archive.</summary>
        public const string FichierPopkxSansManifest = @"\archive.xml";
        /// <summary>Fichier de contrôle : hachage du zip enveloppe (ou de la partie).</summary>
        public const string ePOPFile = @"\archive.ctl";
        /// <summary>Manifeste du descriptif : hachage du XML.</summary>
        public const string DescFile = @"\archive.xml.ctl";
        public const string DataFileName = "data.zip";
        /// <summary>Sous-répertoire des morceaux d'un découpage (se termine par un séparateur).</summary>
        public const string FilePart = @"\parties\";
        /// <summary>Extension des fichiers ePOP exportés et des morceaux.</summary>
        public const string ePOPPFileExt = ".epop.zip";
        /// <summary>Entre le nom et le numéro d'une partie : le numéro reste le troisième champ avant la fin.</summary>
        public const string ePOPPartFilefix = "-partie.";
        /// <summary>Nombre de parties d'une archive non découpée.</summary>
        public const string NumeroArchive = "1";
        /// <summary>Numéro de la partie d'une archive non découpée.</summary>
        public const string IndexArchive = "0";
        public const string yes = "oui";
        public const string no = "non";
        public const int iHVI = 1;
        public const string noEPassCertif = "Le certificat de la plateforme e-PMSI est absent : l'archive ne peut pas être cryptée.";
        public const string sFatalErrorMsg = "Erreur fatale lors du traitement de l'archive ePOP : ";
    }
}
