using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

using Quatevia.ePMSI.Network;
using Quatevia.ePMSI.Tools;


namespace Quatevia.ePMSI
{
    /// <summary>
    /// Classe locale effectuant la transmission des données e-pmsi vers le serveur central
    /// </summary>
    public class BasketTransmitter : IBasketTransmitterInterface
    {

        byte[] _SendBytes;
        ASCIIEncoding _ASCIIencodage;
        StreamWriter _RequestBodyWriter;
        ArrayList _Values;
        string StrBoundary;
        string StrBoundaryWithMarker;
        string StrBoundaryWithMarkerForFinal;

        /// <summary>
        /// S'il faut utiliser un proxy par défaut
        /// </summary>
        public static bool DefaultUseProxy = false;
        /// <summary>
        /// S'il faut utiliser une authetification avec un proxy par défaut
        /// </summary>
        public static bool DefaultUseProxyAutentification = false;
        /// <summary>
        /// La valeur de proxy par défaut
        /// </summary>
        public static string DefaultProxyHost = string.Empty;
        /// <summary>
        /// Le port du proxy par défaut
        /// </summary>
        public static int DefaultProxyPort = 0;
        /// <summary>
        /// L'utilisateur du proxy par défaut
        /// </summary>
        public static string DefaultProxyUser = string.Empty;
        /// <summary>
        /// Le mot de passe du proxy par défaut
        /// </summary>
        public static string DefaultProxyPassword = string.Empty;
        /// <summary>
        /// L'url par défaut
        /// </summary>
        public static string DefaultUrl = Constants.ADRESS_EPMSI_PROD;

        /// <summary>
        /// Classe de paramettres de demandes internes
        /// </summary>
        private class ParamData
        {
            #region ParamData
            private string _Name;

            private object _Value; // peut être soit string, soit FileInfo 
            #endregion

            #region getter et setter

            /// <summary>
            /// Acceccesseur et mutateur de la propriété Name
            /// </summary>
            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }

            /// <summary>
            /// Acceccesseur et mutateur de la propriété Value
            /// </summary>
            public object Value
            {
                get { return _Value; }
                set { _Value = value; }
            }

            #endregion //getter et setter

            #region constructeurs
            /// <summary>
            /// Initialise une nouvelle instance de la classe BasketTransmitter.ParamData
            /// </summary>
            /// <param name="P_Name">Le nom du paramettre</param>
            /// <param name="P_Object">L'objet de paramettre</param>
            public ParamData(string P_Name, object P_Object)
            {
                Name = P_Name;
                Init(P_Object);
            }

            #endregion //constructeurs


            #region methode

            private void Init(object P_Object)
            {
                Value = P_Object;
            }
            #endregion // fin méthode

        }
        /// <summary>
        /// This stays false until a file is added, and only Clear sets it back to false.
        /// </summary>
        private bool _IsFormData; // Si true, envoi au format multipart/form-data
        private bool _firstParam;
        private bool _UseProxy;
        private bool _UseProxyAutentification;
        private string _ProxyHost;
        private int _ProxyPort;
        private string _ProxyUser;
        private string _ProxyPassword;
        private string _Url;

        /// <summary>
        /// La dernière demande HTTP en cours
        /// </summary>
        public HttpWebRequest Request;
        /// <summary>
        /// Les cookies de la session
        /// </summary>
        public CookieContainer Cookies;


        /// <summary>
        /// Initialise une nouvelle instance de la classe BasketTransmitter
        /// </summary>
        /// <returns></returns>
        public BasketTransmitter()
        {
            this._SendBytes = new byte[0];
            this._ASCIIencodage = new System.Text.ASCIIEncoding();
            _UseProxy = DefaultUseProxy;
            _UseProxyAutentification = DefaultUseProxyAutentification;
            _ProxyHost = DefaultProxyHost;
            _ProxyPort = DefaultProxyPort;
            _ProxyUser = DefaultProxyUser;
            _ProxyPassword = DefaultProxyPassword;
            _Url = DefaultUrl;
            Cookies = new CookieContainer();
            Init();
        }

        private void Init()
        {
            _Values = new ArrayList();
        }

        public string TransmitData(bool _testLogin)
        {

            Uri url = new Uri(this._Url + (this._Url.EndsWith("/") ? "" : "/") + (_testLogin ? "epmsi.svc/TestConnect" : "epmsi.svc/T nContainerData"));
            this.Request = (HttpWebRequest)WebRequest.Create(url);
            // Each request gets its own empty cookie container, so this request never sends
            // cookies from an earlier call.
            Request.CookieContainer = new CookieContainer();
            // The timeout is in milliseconds: 180000 ms is 3 minutes, for both connecting and
            // waiting on the response.
            this.Request.Timeout = 180000;

            // This sets the protocol for the whole process, not just this request, so every other
            // HTTPS connection in the AppDomain is also limited to TLS 1.2 from here on.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;


            try
            {
                Request.Proxy = CreerProxyEpop();
            }
            catch (Exception e)
            {
                throw new Network.NetworkException(" Erreur lors de l'initialisation du proxy :" + e.Message, e);
            }
            this.Request.Method = "POST";
            Request.Headers["HTTPProtocol"] = "SOAP1.2"; //oblige l'utilisation du SOAP1.2, les webservices n'acceptent peut etre pas le version 1.1 
            Request.UserAgent = "";

            // The boundary must be set before the parameters are written, because the string and
            // file writers insert StrBoundaryWithMarker into every part.
            if (this._IsFormData)
            {
                AddBoundary();
                Request.ContentType = "multipart/form-data; boundary=" + StrBoundary;
            }
            else
            {
                Request.ContentType = "application/x-www-form-urlencoded";
            }

            // The buffer and the first-parameter flag are reset so that calling TransmitData again
            // rebuilds the body from the current parameters instead of appending to the last one.
            this._SendBytes = new byte[0];
            _firstParam = true;
            // Ecriture des paramettres
            for (int i = 0; i < this._Values.Count; i++)
            {
                ParamData data = (ParamData)this._Values[i];
                WriteDataToBuffer(data);
            }

            if (this._IsFormData)
            {
                // A multipart body ends with the closing delimiter "--boundary--". Without it the
                // server cannot tell that the last part is complete.
                AppendBytes(ref _SendBytes, _ASCIIencodage.GetBytes(StrBoundaryWithMarkerForFinal + "\r\n"));
            }

            //Request Size
            Request.ContentLength = _SendBytes.Length;
            //Writing The Form Data To The Request

            using (Stream requestStream = Request.GetRequestStream())
                requestStream.Write(_SendBytes, 0, _SendBytes.Length);
            HttpWebResponse httpWebResponse = (HttpWebResponse)this.Request.GetResponse();
            Stream stream = httpWebResponse.GetResponseStream();
            // The response is read in 512-byte chunks until Read returns 0, which marks the end of
            // the stream.
            byte[] binBuffer = new byte[512]; // on lit le flux par paquet de 512 octests
            string stringRecept = string.Empty;
            try
            {
                int numberredOfByteRead = stream.Read(binBuffer, 0, 512); // On lit le premier paquet de 512 octets
                while (numberredOfByteRead > 0) // Tant qu'il y a encore des octets dans le flux 
                {
                    stringRecept += Encoding.Default.GetString(binBuffer, 0, numberredOfByteRead);
                    numberredOfByteRead = stream.Read(binBuffer, 0, 512);
                }
            }
            finally // a read that fails still releases the connection
            {
                stream.Close();
                httpWebResponse.Close();
            }

            //Release the HttpWebRequest
            Request.Abort();
            Request = null;
            stream = null;
            httpWebResponse = null;

            // Only the &lt; and &gt; escapes are turned back into characters. Any other entity in
            // the response is returned unchanged.
            return stringRecept.Replace(@"&lt;", "<").Replace(@"&gt;", ">");
        }

        /// <summary>
        /// Crée un proxy à partir des paramettres de la classe BasketTransmitter
        /// </summary>
        /// <returns>un proxy à partir des paramettres de la classe BasketTransmitter</returns>
        public IWebProxy CreerProxyEpop()
        {
            // The proxy is built from the current instance properties, so changes made after
            // construction apply to the next request.
            return Library.CreateProxy(UseProxy, ProxyHost, ProxyPort, UseProxyAutentification, ProxyUser, ProxyPassword);
        }

        private void AddBoundary()
        {
            // The boundary is a fixed string, so the same value is used on every call and must not
            // appear inside any part's content.
            StrBoundary = "dshgjqsdkfglksqdfgnqsdfkjqvfkqsdfnqdsfn"; // Chaine aléatoire
            StrBoundaryWithMarker = "--" + StrBoundary; //Correspond au séparateur
            StrBoundaryWithMarkerForFinal = StrBoundaryWithMarker + "--"; //Correspond au MarkerFinal
        }

        /// <summary>
        /// Ajoute un paramettre de type string avec clé et valeur
        /// </summary>
        /// <param name="name">La clé du paramettre</param>
        /// <param name="value">La valeur du paramettre</param>
        /// <returns></returns>
        public void Add(string name, string value)
        {
            // If the name is already present, only its value is replaced and it keeps its original
            // position. Names therefore stay unique and are sent in the order they were first
            // added.
            for (int i = 0; i < this._Values.Count; i++)
            {
                if (((ParamData)(this._Values[i])).Name == name)
                {
                    ((ParamData)(this._Values[i])).Value = value;
                    return;
                }
            }
            this._Values.Add(new ParamData(name, value));
        }

        /// <summary>
        /// Ajoute un fichier à la demande
        /// </summary>
        /// <param name="name">La clé de paramettre</param>
        /// <param name="fileinfo">Le fichier à ajouter</param>
        public void Add(string name, FileInfo fileinfo)
        {

            // Adding a file switches the whole request to multipart, including string parameters
            // added before it. The mode stays multipart until Clear.
            this._IsFormData = true;
            for (int i = 0; i < this._Values.Count; i++)
            {
                if (((ParamData)(this._Values[i])).Name == name)
                {
                    ((ParamData)(this._Values[i])).Value = fileinfo;
                    return;
                }
            }
            this._Values.Add(new ParamData(name, fileinfo));
        }

        /// <summary>
        /// Ajoute un tableau à la fin d'un autre
        /// </summary>
        /// <param name="arrayDest">Le tableau sur lequel on ajoute</param>
        /// <param name="arrayAAJouter">Le tableau à ajouter</param>
        public void AppendBytes(ref byte[] arrayDest, byte[] arrayAAJouter)
        {
            // The array is resized on every call, so building a large body costs one copy of the
            // buffer per append.
            int OrigDestSize = arrayDest.Length;
            Array.Resize(ref arrayDest, arrayDest.Length + arrayAAJouter.Length);
            for (int i = 0; i < arrayAAJouter.Length; i++)
            {
                arrayDest[OrigDestSize] = arrayAAJouter[i];
                OrigDestSize++;
            }
        }

        private void WriteDataToBuffer(ParamData P_Data)
        {
            // Only string and FileInfo values can be sent. A null value matches neither type test
            // and so reaches the exception below.
            if (P_Data.Value is FileInfo)
            {
                WriteFileToBuffer(P_Data.Name, (FileInfo)P_Data.Value);
                return;
            }
            else if (P_Data.Value is string)
            {
                WriteStringToBuffer(P_Data.Name, (string)P_Data.Value);
                return;
            }

            throw new Exception("BasketTransmitter - balise non interprétable");
        }

        private void WriteStringToBuffer(string name, string value)
        {
            string bufferValue;

            // In multipart mode the value is written as raw text with no URL encoding. Each part
            // is "--boundary", a Content-Disposition header, a blank line, the value and a CRLF.
            if (this._IsFormData)
            {
                bufferValue = string.Format("{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n",
                                            StrBoundaryWithMarker, name, value);
            }
            else if (_firstParam)
            {
                // In the URL-encoded form only the value is encoded, not the name. For example,
                // name "a" with value "x y" gives "a=x+y", and a second field b gives "&b=...".
                bufferValue = string.Format("{0}={1}", name, HttpUtility.UrlEncode(value));
                _firstParam = false;
            }
            else
            {
                bufferValue = string.Format("&{0}={1}", name, HttpUtility.UrlEncode(value));
            }
            // The ASCII encoding turns any non-ASCII character into '?', so names and multipart
            // values must be ASCII.
            AppendBytes(ref _SendBytes, _ASCIIencodage.GetBytes(bufferValue));
        }


        private void WriteFileToBuffer(String name, FileInfo fileInfo)
        {
            if (this._IsFormData)
            {
                // Every file part is declared as text/xml, whatever the file's real type. Only the
                // file name, without its directory, is sent as filename.
                string FileBuf = String.Format("{0}" +
                    "\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: text/xml" +
                    "\r\n\r\n", StrBoundaryWithMarker, name, fileInfo.Name);
                AppendBytes(ref _SendBytes, _ASCIIencodage.GetBytes(FileBuf));
                // The whole file is copied into the in-memory body before sending, so memory use
                // grows with the file size.
                byte[] _SendBuffer = new byte[4096];
                using (FileStream fs = fileInfo.OpenRead())
                {
                    int bytesRead = fs.Read(_SendBuffer, 0, 4096);
                    while (bytesRead > 0)
                    {
                        // Only the bytes actually read are copied, so a final partial block adds no
                        // trailing zeros.
                        byte[] chunk = new byte[bytesRead];
                        Array.Copy(_SendBuffer, chunk, bytesRead);
                        AppendBytes(ref _SendBytes, chunk);
                        bytesRead = fs.Read(_SendBuffer, 0, 4096);
                    }
                }
                AppendBytes(ref _SendBytes, _ASCIIencodage.GetBytes("\r\n"));
                return;
            }
            // This is reached only in URL-encoded mode. Because Add(name, FileInfo) always
            // switches to multipart, a file parameter normally never gets here.
            throw new Exception("BasketTransmitter - Le mode non FormData ne prends pas en charge l'envoi de Fichier");
        }

        /// <summary>
        /// Permet de clear la liste de paramettre
        /// </summary>
        public void Clear()
        {
            // This also returns the transmitter to URL-encoded mode, so the next batch starts
            // without multipart unless a file is added again.
            _Values.Clear();
            _IsFormData = false;
        }

        /// <summary>
        /// Methode d'essai de l'url
        /// </summary>
        /// <exception cref="NetworkException">Erreur dans la connexion</exception>
        public void TestURL()
        {
            // The test target is a fixed file name under the configured address.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(_Url + "/Barre.txt");
            // A timeout of -1 means the request waits indefinitely.
            httpWebRequest.Timeout = -1;
            try
            {
                httpWebRequest.Proxy = Library.CreateProxy(UseProxy, ProxyHost, ProxyPort, UseProxyAutentification, ProxyUser, ProxyPassword);
            }
            catch (Exception e)
            {
                throw new Network.NetworkException(" Erreur lors de l'initialisation du proxy :" + e.Message, e);
            }
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            try
            {
                try
                {
                    // Only opening and closing the request stream is tested, which confirms that
                    // the connection and proxy work. No response is read.
                    new StreamWriter(httpWebRequest.GetRequestStream()).Close();
                }
                finally
                {
                    // The request is aborted in every case so the connection is not left open
                    // after the test.
                    httpWebRequest.Abort();
                }
            }
            catch (Exception e)
            {
                string message = "Erreur lors de l'essai de l'url : " + e.Message;
                // The inner exception's message is appended because it often holds the real
                // network cause behind the outer exception.
                if (e.InnerException != null && !string.IsNullOrEmpty(e.InnerException.Message))
                {
                    message = message + " - " + e.InnerException.Message;
                }
                throw new Network.NetworkException(message, e);
            }
        }

        /// <summary>
        /// Méthode d'essai de connexion 
        /// </summary>
        /// <param name="_message">Le message envoyé au serveur</param>
        /// <returns>Le message retourné par le service</returns>
        public string HelloWorld(string _message)
        {
            // This always returns a fixed text and makes no network call.
            return "Hello World";
        }

        #region getter et setter

        /// <summary>
        /// Accesseur et mutateur de la propriété UseProxy
        /// </summary>
        public bool UseProxy
        {
            get { return this._UseProxy; }
            set { this._UseProxy = value; }
        }

        /// <summary>
        /// Accesseur et mutateur de la propriété UseProxyAutentification
        /// </summary>
        public bool UseProxyAutentification
        {
            get { return this._UseProxyAutentification; }
            set { this._UseProxyAutentification = value; }
        }

        /// <summary>
        /// Accesseur et mutateur de la propriété ProxyHost
        /// </summary>
        public string ProxyHost
        {
            get { return this._ProxyHost; }
            set { this._ProxyHost = value; }
        }

        /// <summary>
        /// Accesseur et mutateur de la propriété ProxyPort
        /// </summary>
        public int ProxyPort
        {
            get { return this._ProxyPort; }
            set { this._ProxyPort = value; }
        }

        /// <summary>
        /// Accesseur et mutateur de la propriété ProxyUser
        /// </summary>
        public string ProxyUser
        {
            get { return this._ProxyUser; }
            set { this._ProxyUser = value; }
        }

        /// <summary>
        /// Accesseur et mutateur de la propriété ProxyPassword
        /// </summary>
        public string ProxyPassword
        {
            get { return this._ProxyPassword; }
            set { this._ProxyPassword = value; }
        }

        /// <summary>
        /// Accesseur et mutateur de la propriété Url
        /// </summary>
        public string Url
        {
            get { return this._Url; }
            set { this._Url = value; }
        }
        #endregion //getter et setter
    }
}
