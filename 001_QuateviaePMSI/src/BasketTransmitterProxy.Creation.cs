using System.Net;
using Quatevia.ePMSI.Network;

namespace Quatevia.ePMSI
{
    public partial class BasketTransmitterProxy
    {
        /// <summary>Creates the BasketTransmitter on the server of the connection and points this proxy at it.</summary>
        public BasketTransmitterProxy(NetworkClientDispatcher dispatcher, int connectionId)
            : base(dispatcher, connectionId, typeof(BasketTransmitter).FullName, null, null)
        {
        }

        /// <summary>The proxy built from the server's settings.</summary>
        public IWebProxy CreerProxyEpop()
        {
            return HandleMethodCallResult(CallCurrentMethod(), typeof(IWebProxy)) as IWebProxy;
        }
    }
}
