using System;

namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>Erreur de la recherche d'une archive de sauvegarde, avec son code.</summary>
    public class EPmsiInfoException : Exception
    {
        public enum CodErreur { DOSSIER_INEXITANT, DOSSIER_VIDE, ARCHIVE_TRANSMISE_NON_TROUVE, ARCHIVE_NON_TROUVE }

        private CodErreur code;

        public EPmsiInfoException(CodErreur code, string message)
            : base(message)
        {
            this.code = code;
        }

        public CodErreur Code { get { return this.code; } }
    }

    /// <summary>Signature d'une liste de fichiers, calculée comme celle des sauvegardes.</summary>
    public class Signature
    {
        public bool VerifSignList(string[] files, string signature)
        {
            return ControlIntegrite.CalculVersion(files) == signature;
        }
    }
}
