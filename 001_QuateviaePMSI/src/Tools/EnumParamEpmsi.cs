namespace Quatevia.ePMSI.Tools
{
    /// <summary>
    /// Paramètres des requêtes du service d'information e-PMSI : leurs noms vont tels quels dans
    /// la requête (S=dgf, C=mco). La valeur u (non renseigné) est remplacée par la valeur par défaut.
    /// </summary>
    public static class EnumParamEpmsi
    {
        public enum ChampPMSI { u, mco, ssr, had, psy }
        public enum StatutEtab { u, dgf, oqn }
        public enum TypeFichier { u, rss, rsa, datexp }
    }

    /// <summary>Adresses de la plateforme e-PMSI.</summary>
    public static class ePMsi
    {
        public static string urlAdressEpmsiWeb = Constants.ADRESS_EPMSI_PROD;
    }
}
