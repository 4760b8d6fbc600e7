// --------------------------------------------------------------------------------------------------------------------
// <summary>
//   Client EPOP pour le PMSI
// </summary>
// --------------------------------------------------------------------------------------------------------------------
namespace Quatevia.ePMSI
{
    using Quatevia.ePMSI.Tools;

    using System;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Holds the EPOP client settings in memory and persists them as a flat XML file under a "conf"
    /// root. LoadFromFile and SaveToFile use the same element names, and both passwords go through
    /// _mRsa, encrypted on save and decrypted on load.
    /// </summary>
    public class EPOPClientConfiguration
    {
        // configuration directe
        private bool _mDirectConnect;

        private int _epopServerPort;

        private string _epopServerIp;
        
        // configuration avec Proxy basique
        private bool _mUseProxy;
        
        private string _proxyHost;

        /// <summary>
        /// Stays 0 after LoadDefault until a file, the setter or ChargerAvecProxySystem supplies a
        /// port.
        /// </summary>
        private int _proxyPort;
        
        private bool _mUseProxyAutentification;
        
        private string _proxyUser;

        /// <summary>
        /// Kept as plaintext in memory; it is encrypted only when SaveToFile writes it, and
        /// decrypted as soon as LoadFromFile reads it.
        /// </summary>
        private string _proxyPassword;
        
        //configuration de connexion à l'ePMSI
        private string _epmsiUser;

        private string _epmsiPassword;

        private string _epmsiUrl;
        
        private string _tempPath;

        private bool _mEncryptTransmission;

        /// <summary>
        /// Single path shared by LoadFromFile and SaveToFile; both constructors set it before
        /// anything is read.
        /// </summary>
        private string _mFileName;

        /// <summary>
        /// Every instance is built with the same constant key from Constants.Cryptography, and that
        /// one object both encrypts on save and decrypts on load.
        /// </summary>
        private RSA _mRsa;

        /// <summary>
        /// Sets defaults first, then overlays whatever the file holds. A missing file leaves the
        /// defaults, and any read or decrypt error escapes the constructor after LoadFromFile has
        /// reset the fields.
        /// </summary>
        public EPOPClientConfiguration(string _fileName)
        {
            _mDirectConnect = true;
            _epopServerPort = Network.Constants.DefaultPort;
            _epopServerIp = String.Empty;
            _proxyHost = String.Empty;
            _proxyUser = String.Empty;
            _proxyPassword = String.Empty;
            _epmsiUser = String.Empty;
            _epmsiPassword = String.Empty;
            _mFileName = String.Empty;
            _epmsiUrl = String.Empty;
            _tempPath = String.Empty;
            _mRsa = new RSA(Constants.Cryptography.PasswordCryptographyKey);

            _mFileName = _fileName;
            if (File.Exists(_mFileName))
            {
                this.LoadFromFile();
            }
        }

        /// <summary>
        /// Same as the other constructor, but the path is fixed to epopclient.conf directly under
        /// the user's roaming ApplicationData folder, joined with a Windows backslash.
        /// </summary>
        public EPOPClientConfiguration()
        {
            _mDirectConnect = true;
            _epopServerPort = Network.Constants.DefaultPort;
            _epopServerIp = String.Empty;
            _proxyHost = String.Empty;
            _proxyUser = String.Empty;
            _proxyPassword = String.Empty;
            _epmsiUser = String.Empty;
            _epmsiPassword = String.Empty;
            _mFileName = String.Empty;
            _epmsiUrl = String.Empty;
            _tempPath = String.Empty;
            _mRsa = new RSA(Constants.Cryptography.PasswordCryptographyKey);

            _mFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\epopclient.conf";
            if (File.Exists(_mFileName))
            {
                this.LoadFromFile();
            }
        }

        /// <summary>
        /// Resets every setting to the values the constructors start with, with booleans false and
        /// the proxy port 0; the file name is left unchanged so a later SaveToFile still targets
        /// the same path.
        /// </summary>
        public void LoadDefault()
        {
            _epopServerIp = String.Empty;
            _epopServerPort = Network.Constants.DefaultPort;
            _mDirectConnect = true;
            _mUseProxy = false;
            _proxyHost = String.Empty;
            _proxyPort = 0;
            _mUseProxyAutentification = false;
            _proxyUser = String.Empty;
            _proxyPassword = String.Empty;
            _epmsiUser = String.Empty;
            _epmsiPassword = String.Empty;
            _epmsiUrl = String.Empty;
            _tempPath = String.Empty;
            _mEncryptTransmission = false;
        }

        /// <summary>
        /// Reads the XML node by node and assigns each recognised element to its field. Settings
        /// missing from the file keep whatever value the object already had; they are not reset to
        /// defaults first.
        /// </summary>
        public void LoadFromFile()
        {
            // en cas de non existence du fichier on charge par défaut
            if (File.Exists(_mFileName))
            {
                XmlTextReader txtReader = null;
                try
                {
                    // si Directory n'existe pas on le crée
                    if (!Directory.Exists(Path.GetDirectoryName(_mFileName)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(_mFileName));
                    }

                    // on fait la lecture du fichier
                    txtReader = new XmlTextReader(_mFileName);
                    // With no resolver, no external DTD or entity referenced by the file is
                    // fetched while reading.
                    txtReader.XmlResolver = null;

                    // The first Read moves onto the first node. If it returns false, nothing is
                    // assigned and the reader is just closed.
                    if (txtReader.Read())
                    {
                        while (true)
                        {
                            if (txtReader.NodeType == XmlNodeType.Element)
                            {
                                // Names are matched case-sensitively. The "conf" root, unknown
                                // elements and any non-element node fall through to the Read at
                                // the bottom of the loop.
                                switch (txtReader.Name)
                                {
                                    case "DirectConnect":
                                        // Uses XML boolean parsing, so "true", "false", "1" and
                                        // "0" are accepted, which covers what SaveToFile writes.
                                        // Any other text throws and lands in the catch.
                                        _mDirectConnect = txtReader.ReadElementContentAsBoolean();
                                        // ReadElementContentAs* has already moved the reader past
                                        // the end tag onto the next node; calling Read as well
                                        // would skip that node, which may be the next setting.
                                        continue;
                                    case "EpopServerIP":
                                        _epopServerIp = txtReader.ReadElementContentAsString();
                                        continue;
                                    case "EpopServerPort":
                                        // Text that is not an integer throws here, so one bad port
                                        // value discards the whole load through the catch.
                                        _epopServerPort = txtReader.ReadElementContentAsInt();
                                        continue;
                                    case "UseProxy":
                                        _mUseProxy = txtReader.ReadElementContentAsBoolean();
                                        continue;
                                    case "ProxyHost":
                                        _proxyHost = txtReader.ReadElementContentAsString();
                                        continue;
                                    case "ProxyPort":
                                        _proxyPort = txtReader.ReadElementContentAsInt();
                                        continue;
                                    case "UseProxyAutentification":
                                        _mUseProxyAutentification = txtReader.ReadElementContentAsBoolean();
                                        continue;
                                    case "ProxyUser":
                                        _proxyUser = txtReader.ReadElementContentAsString();
                                        continue;
                                    case "ProxyPassword":
                                        // Decrypted at read time so the property always exposes
                                        // the plaintext password.
                                        _proxyPassword = _mRsa.Decrypt(txtReader.ReadElementContentAsString());
                                        continue;
                                    case "EpmsiUser":
                                        _epmsiUser = txtReader.ReadElementContentAsString();
                                        continue;
                                    case "EpmsiPassword":
                                        _epmsiPassword = _mRsa.Decrypt(txtReader.ReadElementContentAsString());
                                        continue;
                                    case "EpmsiURL":
                                        _epmsiUrl = txtReader.ReadElementContentAsString();
                                        continue;
                                    case "TempPath":
                                        _tempPath = txtReader.ReadElementContentAsString();
                                        continue;
                                    case "EncryptTransmission":
                                        _mEncryptTransmission = txtReader.ReadElementContentAsBoolean();
                                        continue;
                                }
                            }

                            // Advances past nodes not consumed by a case; a false return means the
                            // end of the document and stops the loop.
                            if (!txtReader.Read())
                            {
                                break;
                            }
                        }
                    }

                    txtReader.Close();
                }
                catch (Exception e)
                {
                    // Any read or decrypt failure closes the file and resets every setting to its
                    // default before rethrowing, so the caller never sees a half-loaded configuration.
                    if (txtReader != null)
                        txtReader.Close();
                    this.LoadDefault();
                    throw e;
                }
            }
            else
            {
                // A missing file resets to defaults here. The constructors check existence
                // themselves and never reach this branch.
                this.LoadDefault();
            }
        }

        /// <summary>
        /// Writes all fourteen settings in the same order and under the same names LoadFromFile
        /// expects, creating the parent directory first if needed.
        /// </summary>
        public void SaveToFile()
        {
            // si repertoire n'existe pas on le crée
            if (!Directory.Exists(Path.GetDirectoryName(_mFileName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_mFileName));
            }

            // Opening the writer replaces any existing file at that path. The XML declaration
            // written next records the chosen encoding, so the reader can decode it.
            XmlTextWriter txtWriter = new XmlTextWriter(_mFileName, System.Text.Encoding.Default);
            try
            {
                // Passing true adds standalone="yes" to the XML declaration.
                txtWriter.WriteStartDocument(true);
                txtWriter.WriteStartElement("conf");

                txtWriter.WriteStartElement("DirectConnect");
                // WriteValue on a bool emits "true" or "false", which ReadElementContentAsBoolean
                // reads back unchanged.
                txtWriter.WriteValue(_mDirectConnect);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("EpopServerIP");
                txtWriter.WriteValue(_epopServerIp);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("EpopServerPort");
                txtWriter.WriteValue(_epopServerPort);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("UseProxy");
                txtWriter.WriteValue(_mUseProxy);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("ProxyHost");
                txtWriter.WriteValue(_proxyHost);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("ProxyPort");
                txtWriter.WriteValue(_proxyPort);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("UseProxyAutentification");
                txtWriter.WriteValue(_mUseProxyAutentification);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("ProxyUser");
                txtWriter.WriteValue(_proxyUser);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("ProxyPassword");
                // Encrypted even when empty, so the file always holds a ciphertext string for
                // LoadFromFile to decrypt.
                txtWriter.WriteValue(_mRsa.Encrypt(_proxyPassword));
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("EpmsiUser");
                txtWriter.WriteValue(_epmsiUser);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("EpmsiPassword");
                txtWriter.WriteValue(_mRsa.Encrypt(_epmsiPassword));
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("EpmsiURL");
                txtWriter.WriteValue(_epmsiUrl);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("TempPath");
                txtWriter.WriteValue(_tempPath);
                txtWriter.WriteEndElement();

                txtWriter.WriteStartElement("EncryptTransmission");
                txtWriter.WriteValue(_mEncryptTransmission);
                txtWriter.WriteEndElement();

                // Closes the "conf" root opened above.
                txtWriter.WriteEndElement();
                txtWriter.WriteEndDocument();
            }
            finally
            {
                // The file is closed even when a write throws, and whatever was written until then
                // stays on disk.
                txtWriter.Flush();
                txtWriter.Close();
            }
        }
        
        /// <summary>
        /// These properties are plain field accessors with no validation; changes live only in
        /// memory until SaveToFile is called.
        /// </summary>
        public bool DirectConnect
        {
            get { return _mDirectConnect; }
            set { _mDirectConnect = value; }
        }

        public int EpopServerPort
        {
            get { return _epopServerPort; }
            set { _epopServerPort = value; }
        }

        public string EpopServerIP
        {
            get { return _epopServerIp; }
            set { _epopServerIp = value; }
        }

        public bool UseProxy
        {
            get { return _mUseProxy; }
            set { _mUseProxy = value; }
        }

        public string ProxyHost
        {
            get { return _proxyHost; }
            set { _proxyHost = value; }
        }

        public int ProxyPort
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        public bool UseProxyAutentification
        {
            get { return _mUseProxyAutentification; }
            set { _mUseProxyAutentification = value; }
        }

        public string ProxyUser
        {
            get { return _proxyUser; }
            set { _proxyUser = value; }
        }

        public string ProxyPassword
        {
            get { return _proxyPassword; }
            set { _proxyPassword = value; }
        }

        public string EpmsiUser
        {
            get { return _epmsiUser; }
            set { _epmsiUser = value; }
        }

        /// <summary>
        /// Holds plaintext; the encrypted form exists only inside the saved file.
        /// </summary>
        public string EpmsiPassword
        {
            get { return _epmsiPassword; }
            set { _epmsiPassword = value; }
        }

        public string EpmsiURL
        {
            get { return _epmsiUrl; }
            set { _epmsiUrl = value; }
        }

        public string TempPath
        {
            get { return _tempPath; }
            set { _tempPath = value; }
        }

        public bool EncryptTransmission
        {
            get { return _mEncryptTransmission; }
            set { _mEncryptTransmission = value; }
        }


        /// <summary>
        /// Changing the path only retargets the next LoadFromFile or SaveToFile; nothing is
        /// reloaded here.
        /// </summary>
        public string FileName
        {
            get { return _mFileName; }
            set { _mFileName = value; }
        }

        /// <summary>
        /// Replaces the whole configuration with defaults, then fills in only the proxy fields from
        /// the operating system's proxy settings for one fixed destination URI. The server address,
        /// ePMSI credentials and other settings come back empty.
        /// </summary>
        public void ChargerAvecProxySystem()
        {
            // Runs before the proxy lookup, so even when no proxy applies, every previously held
            // setting is cleared.
            this.LoadDefault();
            
            // WebRequest.DefaultWebProxy is process-wide, so this credential change also applies
            // to other web requests made by the process.
            System.Net.WebRequest.DefaultWebProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
            var proxy = System.Net.WebRequest.GetSystemWebProxy();

            // No proxy is stored when the destination bypasses it (GetProxy would give the
            // destination itself).
            if (proxy == null || proxy.IsBypassed(new Uri("https://server.example:8236"))) return;
            var proxyURI = proxy.GetProxy(new Uri("https://server.example:8236"));

            UseProxy = true;
            ProxyHost = proxyURI.AbsoluteUri.TrimEnd('/').TrimEnd('\\').Replace("http://", "").Replace(":" + proxyURI.Port.ToString(), "");
            ProxyPort = proxyURI.Port;
            // Without credentials the proxy is kept, but with authentication off.
            if (System.Net.WebRequest.DefaultWebProxy.Credentials == null) return;
            var creds = System.Net.WebRequest.DefaultWebProxy.Credentials.GetCredential(new Uri("https://server.example:8236"), "Basic"); 

            // A null credential or an empty user name ends here, leaving the proxy enabled without
            // authentication.
            if ((creds == null) || (!(creds.UserName != String.Empty))) return;

            this.UseProxyAutentification = true;
            this.ProxyUser = creds.UserName;
            // The credential's password is stored as plaintext, like a value set through the
            // property, and is encrypted only if SaveToFile is called later.
            this.ProxyPassword = creds.Password;
        }
    }
}
