namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Textes de la transmission d'un panier.
    /// </summary>
    public static class Messages
    {
        public const string strErrorBasketEmpty = "Le panier ne contient aucun fichier.";
        /// <summary>Fragment (en minuscules) de l'adresse de la plateforme à connexion par formulaire.</summary>
        public const string EpmsiurlDiamant = "demo.portal.example";
        /// <summary>Fragment (en minuscules) de l'adresse de la plateforme à connexion fédérée.</summary>
        public const string EpmsiurlZephir = "demo2.portal.example";
        public const string strDiamantInformation = "Saisissez l'identifiant et le mot de passe de votre compte e-PMSI (connexion par formulaire).";
        public const string strZephirInformation = "Saisissez l'identifiant et le mot de passe de votre compte de connexion fédérée (ADFS).";
    }
}
