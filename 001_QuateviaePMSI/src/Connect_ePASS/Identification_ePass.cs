/*
 * Holds one ePASS identification record as public settable properties, and its constructor runs
 * the statically imported Initialisation helper during construction.
 */
using static Quatevia.ePMSI.Connect_ePASS.FonctionsUtilitaire;
namespace Quatevia.ePMSI.Connect_ePASS
{
    /// <summary>
    /// Identification classe.
    /// </summary>
    public class Identification_ePass
    {
        public string Login { get; set; }
        public string PasswordSaisie { get; set; }
        public string HashedPassword { get; set; }
        public string Salt { get; set; }
        public string FinessListe { get; set; }
        public string ArchiveType { get; set; }
        public bool Valide { get; set; }
        public string DateImport { get; set; }

        /// <summary>Initializes a new instance of the <see cref="Identification_ePass"/> class.</summary>
        public Identification_ePass() 
        {
            // This class is not partial and has no base class, so the argument-less Initialisation
            // call binds through the using static import of FonctionsUtilitaire.
            Initialisation();
        }

    }
}
