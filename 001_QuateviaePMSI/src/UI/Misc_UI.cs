namespace Quatevia.ePMSI.UI
{
    #region Delegates
    /// <summary>
    /// Takes no arguments and returns nothing, so any parameterless void method fits.
    /// </summary>
    public delegate void SimpleMethodDelegate(); //type de méthode passée en paramètre
    #endregion
}
