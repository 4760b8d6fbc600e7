/*
 * Declares two parameterless callback types; only the first returns a bool.
 */
#region Namespaces
#endregion
namespace Quatevia.ePMSI.Connect_ePASS
{
    public delegate bool DelegateFinConnexion();
    public delegate void DelegateParametreConnexion();
}
