namespace Quatevia.ePMSI.Connect_ePASS
{
    public static class FonctionsUtilitaire
    {
        /// <summary>Initialisation du module, par le point d'initialisation de l'exécution.</summary>
        public static void Initialisation()
        {
            RuntimeSupport.RuntimeStub.Initialize();
        }
    }
}
