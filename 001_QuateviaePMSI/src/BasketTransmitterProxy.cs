using Quatevia.ePMSI.Network;


namespace Quatevia.ePMSI
{
    /// <summary>
    /// Proxy local de transmission des données e-pmsi vers le serveur central
    /// </summary>
    public partial class BasketTransmitterProxy : NetworkClientProxy, IBasketTransmitterInterface
    {
        /// <summary>
        /// Envoi un message sur un web service de test
        /// </summary>
        /// <param name="_message"></param>
        /// <returns></returns>
        public string HelloWorld(string _message)
        {
            // Every call here is forwarded to the other process with its arguments, and the reply
            // is returned as the given type. With "as", a result that is not a string comes back
            // as null.
            return HandleMethodCallResult(CallCurrentMethod(_message), typeof(string)) as string;
        }

        /// <summary>
        /// Supprime les données préparées pour le transfert vers le serveur central
        /// </summary>
        public void Clear()
        {
            // This forwards the call with no arguments, and any reply is ignored.
            HandleMethodCallResult(CallCurrentMethod(null), null);
        }

        /// <summary>
        /// Ajoute une donnée alphanumérique à transférer vers le serveur central
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void Add(string name, string value)
        {
            HandleMethodCallResult(CallCurrentMethod(name, value), null);
        }

        /// <summary>
        /// Ajoute un fichier à transférer vers le serveur central
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fileinfo"></param>
        public void Add(string name, System.IO.FileInfo fileinfo)
        {
            // The FileInfo goes to the other process, which then reads the file by its path, so
            // that path must be valid there.
            HandleMethodCallResult(CallCurrentMethod(name, fileinfo), null);
        }

        /// <summary>
        /// Transfert les données préparées vers le serveur central
        /// </summary>
        public string TransmitData(bool testLogin)
        {
            // The login test or data upload runs entirely in the other process, which returns the
            // server's reply as text.
            return HandleMethodCallResult(CallCurrentMethod(testLogin), typeof(string)) as string;
        }

        /// <summary>
        /// This forwards the address test. Errors are reported through HandleMethodCallResult.
        /// </summary>
        public void TestURL()
        {
            HandleMethodCallResult(CallCurrentMethod(null), null);
        }
    }
}
