/*
 * Client-side dialog that only sets its display name and leaves all behavior to NetworkDialog.
 */
namespace Quatevia.ePMSI.Network
{
	public class NetworkClientDialog : NetworkDialog
	{
		#region Constructors

		public NetworkClientDialog(NetworkClientDispatcher _dispatcher, int _connexionId)
			: base(_dispatcher, _connexionId)
		{
			this.name = "Dialogue client serveur de base";
		}

		#endregion
	}
}
