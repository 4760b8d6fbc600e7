/*
 * Declares a client dialog bound to a dispatcher and connection, without steps.
 */
namespace Quatevia.ePMSI.Network
{
	public class NetworkClientPropertySetDialog : NetworkClientDialog
	{
		public NetworkClientPropertySetDialog(NetworkClientDispatcher _dispatcher, int _connexionId)
			: base(_dispatcher, _connexionId)
		{

		}
	}
}
