namespace Quatevia.ePMSI
{
    /// <summary>
    /// Représente un ensemble de constantes globales utilisables pour le métier de l'application.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Adresse du service e-pmsi version production
        /// </summary>
        public const string ADRESS_EPMSI_PROD = "https://epmsi.example/";

        /// <summary>
        /// Adresse du service e-pmsi version validation
        /// </summary>
        public const string ADRESS_EPMSI_VALID = "https://valid-epmsi.example/";

        /// <summary>
        /// Adresse du service e-pmsi version de développement
        /// </summary>
        public const string ADRESS_EPMSI_DEVEL = "https://devel-epmsi.example/";

        /// <summary>
        /// This key is used to encrypt the passwords of data source connections. Changing it makes
        /// passwords stored under the old key unreadable.
        /// </summary>
        public static class Cryptography
        {
            /// <summary>
            /// Clé utilisée pour chiffer les mots de passe de connexion des sources de données.
            /// </summary>
            public static string PasswordCryptographyKey
            {
                get
                {
                    return "<password-cryptography-key>";
                }
            }
        }
    }
}
