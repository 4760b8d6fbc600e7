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
                    return "<RSAKeyValue><Modulus>iWbR2dr/G2kQsc48w4FhC7MBpDLW2SSeERQ1n/zBMlATlb0xiLV+lHIeh2kh9ASCgz2IYsg6VcRwVgCWJMvnEWdwcxfrXioMQM3a6t8eQG3MOwMRcXwjvZNJHcwwkufN33QwhxlqjDgufRdBPfl2nAgb7qZxL8q15cB++aLK4/E=</Modulus><Exponent>AQAB</Exponent><P>pxuc4ec/m0kdc0CD2sLv49L5vL12+oXMMiMNzJyfEHiJLvXV06UJ/nEm2hvihfg84KVLS9IbnrkvfCwtrLf6kw==</P><Q>0n3gsuaYXcUhFy7gqR8KXHHToJiDDf8IBNhwSznc8+q153trPiSiZ3VScPHvgLq0kZFtsmAoKmaOHC465NEF6w==</Q><DP>T3z9BSAAy5bd4WLA1aCAh7hlfvgIzmYymW6/M6MUrrsHVkUt7zzEIjokpv84o01Pd/Roeqp45OllwwUovM3O7Q==</DP><DQ>ntLQOuz3xrk5kK6UYcfEH6Dbl++741GtkUpm4LwWVg2hl7puXwNxbzL9M6+5kZ5PJQ9ggBlB9UxQqj7PvVtiZQ==</DQ><InverseQ>P2HSBl8bFBjMYN7wjIAqLckOEaBmwQVJXDEb3DBIssU42iJGKZuD4v1DZgqH1Zcu5BZ3H9Jxaw1AKyiG7Tn18g==</InverseQ><D>DrSIZQ6BGwfll4IBEtN39W6VEGO4hsjaee11x8efTakwT2hOMtlp0K1eAxQHZDxPU4h0Xk4boC5D75BkgU+pTRUhWmlL8Z6wsMFScrC1BLW+tsd0BtbC/Sq5zAvbUHPKZ5tg6zfJyeqRdoaWQklbE5izTUjSYyPQVD/nmfcE3Dk=</D></RSAKeyValue>";
                }
            }
        }
    }
}
