/*
 * Holds the description of one basket file as a set of independent string values, with no
 * behaviour beyond storing and returning them. Nothing is computed, checked or linked between
 * properties, so any consistency, for example between Periode and PeriodeAffichage or between ID
 * and ArchiveID, depends on the code that fills the object.
 */
using System.Web;

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Plain mutable holder: every setter stores the value exactly as given, including null or
    /// empty text, and every getter returns it unchanged.
    /// </summary>
    public class BasketFileDesc
    {
        /// <summary>
        /// Each backing field starts as null because the constructor assigns nothing, so a reader
        /// must handle null for any property that was never set.
        /// </summary>
        private string _ID;
        private string _Finess;
        /// <summary>
        /// Kept as text, so no numeric format or range check applies to the year.
        /// </summary>
        private string _Annee;
        private string _ApplicationGeneratrice;
        private string _SignatureApplicationGeneratrice;
        private string _SignaturePopTrouve;
        private string _ChampPMSI;
        private string _ApplicationCible;
        /// <summary>
        /// Periode and PeriodeAffichage are stored separately; setting one never updates the other.
        /// </summary>
        private string _Periode;
        private string _PeriodeAffichage;
        private string _TypeArchive;
        /// <summary>
        /// Free text rather than an enumeration, so any value is accepted.
        /// </summary>
        private string _Statut;
        private string _ArchiveID;
        /// <summary>
        /// Only the path text is stored; the setter does not check that the file exists or can be
        /// read.
        /// </summary>
        private string _FilePath;
        private string _SignatureFichier;
        private string _Commentaire;

        #region Constructors
        /// <summary>
        /// Leaves every field null; callers fill the object through the setters afterwards.
        /// </summary>
        public BasketFileDesc()
        {        
        }

        #endregion

        #region Public accessors

        public string ID
        {
            set
            {
                _ID = value;
            }
            get
            {
                return _ID;
            }
        }

        public string Finess
        {
            set
            {
                _Finess = value;
            }
            get
            {
                return _Finess;
            }
        }

        public string Annee
        {
            set
            {
                _Annee = value;
            }
            get
            {
                return _Annee;
            }
        }

        public string ApplicationGeneratrice
        {
            set
            {
                _ApplicationGeneratrice = value;
            }
            get
            {
                return _ApplicationGeneratrice;
            }
        }

        public string SignatureApplicationGeneratrice
        {
            set
            {
                _SignatureApplicationGeneratrice = value;
            }
            get
            {
                return _SignatureApplicationGeneratrice;
            }
        }

        public string SignaturePopTrouve
        {
            set
            {
                _SignaturePopTrouve = value;
            }
            get
            {
                return _SignaturePopTrouve;
            }
        }

        public string ChampPMSI
        {
            set
            {
                _ChampPMSI = value;
            }
            get
            {
                return _ChampPMSI;
            }
        }

        public string ApplicationCible
        {
            set
            {
                _ApplicationCible = value;
            }
            get
            {
                return _ApplicationCible;
            }
        }

        public string Periode
        {
            set
            {
                _Periode = value;
            }
            get
            {
                return _Periode;
            }
        }

        public string PeriodeAffichage
        {
            set
            {
                _PeriodeAffichage = value;
            }
            get
            {
                return _PeriodeAffichage;
            }
        }

        public string TypeArchive
        {
            set
            {
                _TypeArchive = value;
            }
            get
            {
                return _TypeArchive;
            }
        }

        public string Statut
        {
            set
            {
                _Statut = value;
            }
            get
            {
                return _Statut;
            }
        }

        public string ArchiveID
        {
            set
            {
                _ArchiveID = value;
            }
            get
            {
                return _ArchiveID;
            }
        }

        public string FilePath
        {
            set
            {
                _FilePath = value;
            }
            get
            {
                return _FilePath;
            }
        }

        public string SignatureFichier
        {
            set
            {
                _SignatureFichier = value;
            }
            get
            {
                return _SignatureFichier;
            }
        }
        /// <summary>
        /// Libellé métier affichable à l’utilisateur pour les opérations de 
        /// supervision – Critère O 
        /// </summary>
        public string Commentaire
        {
            set
            {
                _Commentaire = value;
            }
            get
            {
                return _Commentaire;
            }
        }
        #endregion

    }

}
