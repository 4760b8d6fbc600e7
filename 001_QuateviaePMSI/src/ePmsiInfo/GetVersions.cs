/*
 * Fetches a list of software versions from an HTTP info page for one archive, status, field, year
 * and optional period, and turns it into VersionLogiciel objects. The constructor checks and
 * stores these values and creates a worker thread without starting it. The first read of
 * ListeVersionsLogiciel starts that thread and spins until it ends. The worker builds a request
 * with proxy settings and reads the whole response. Each line containing "versionpub" becomes a
 * new entry, and each line containing "signature" sets the signature of the latest entry; a 407
 * status shows a proxy-login dialog and retries.
 */
using Quatevia.ePMSI.Tools;
using Quatevia.ePMSI.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>
    /// Classe permettant de récupérer la liste des versions du logiciel depuis le site d'info ePMSI
    /// </summary>
    public class GetVersions
    {
        /// <summary>
        /// RecupereVersionsLogiciel replaces this with a new empty list before downloading and then
        /// fills it in place, so if the worker fails the field keeps that empty or partial list.
        /// </summary>
        private List<VersionLogiciel> _listeVersionsLogiciel;
        public List<VersionLogiciel> ListeVersionsLogiciel
        {
            get
            {
                // Only the first read starts the worker. Later reads find it stopped and return
                // the list already fetched, with no new download.
                if (this._recupereVersion.ThreadState == System.Threading.ThreadState.Unstarted)
                    this._recupereVersion.Start();

                // Spins on the calling thread without sleeping until the worker exits; the list is
                // complete only after this loop.
                while (this._recupereVersion != null && this._recupereVersion.IsAlive)
                {
                    //en attente liste version
                }
                return this._listeVersionsLogiciel;
            }
        }

        protected ParamVersions _mesParametres;



        private WebProxy _proxyParam;
        public WebProxy ProxyParam
        {
            get { return _proxyParam; }
            set { _proxyParam = value; }
        }

        private string _urlAdressEpmsi;
        public string UrlAdressEpmsi
        {
            get { return _urlAdressEpmsi; }
            set { _urlAdressEpmsi = value; }
        }

        /// <summary>
        /// Builds the query by plain concatenation, without URL encoding, so the base address must
        /// end with '/'. For example, IdArchive "abc", Statut dgf, ChampPMSI mco, Annee 3 and
        /// Periode 4 give "getInfo.php?G=abc&amp;S=dgf&amp;C=mco&amp;A=3&amp;P=4"; with a null
        /// Periode the "&amp;P=" part is left out.
        /// </summary>
        private string GetUrlInfo()
        {
            string adress = _urlAdressEpmsi + "getInfo.php?G=" + _mesParametres.IdArchive + "&S=" + _mesParametres.Statut.ToString() + "&C=" + _mesParametres.ChampPMSI.ToString() + "&A=" + _mesParametres.Annee.ToString();
            adress += _mesParametres.Periode.HasValue ? "&P=" + _mesParametres.Periode.ToString() : "";
            return adress;
        }

        public GetVersions(string idArchive, Quatevia.ePMSI.Tools.EnumParamEpmsi.StatutEtab statut, Quatevia.ePMSI.Tools.EnumParamEpmsi.ChampPMSI champPMSI, int annee, int? periode)
        {
            this._urlAdressEpmsi = "http://epmsi-info.quatevia.intra/";

            // Throws for an empty archive id, a year of 0 or less, or a period outside 0 to 12
            // inclusive. A null period is accepted.
            if (string.IsNullOrEmpty(idArchive))
                throw new Exception("L'identifiant de l'archive ne doit pas être null ou vide.");
            if (annee <= 0)
                throw new Exception("L'année doit être supérieur ou égal à 0.");
            if (periode.HasValue && (periode < 0 || periode > 12))
                throw new Exception("La période doit être supérieur ou égal à 0 et inférieur à 12.");

            // An unspecified field or status (u) is replaced by mco and dgf, so the query always
            // sends a concrete value for both.
            if (champPMSI == EnumParamEpmsi.ChampPMSI.u)
                champPMSI = EnumParamEpmsi.ChampPMSI.mco;
            if (statut == EnumParamEpmsi.StatutEtab.u)
                statut = EnumParamEpmsi.StatutEtab.dgf;

            this._mesParametres = new ParamVersions();
            this._mesParametres.IdArchive = idArchive;
            this._mesParametres.Statut = statut;
            this._mesParametres.ChampPMSI = champPMSI;
            this._mesParametres.Annee = annee;
            this._mesParametres.Periode = periode;

            // Created here but started by the ListeVersionsLogiciel getter, so ProxyParam and
            // UrlAdressEpmsi only take effect if they are set before that first read.
            this._recupereVersion = new Thread(this.RecupereVersionsLogicielFlux);
            this._recupereVersion.Name = "RecupereVersionsLogicielFlux";
        }

        public async Task<List<VersionLogiciel>> GetListeVersions_async()
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(GetUrlInfo()),
                    };

                    var jsonCallResult = await httpClient.SendAsync(httpRequestMessage).ConfigureAwait(false);
                    if (jsonCallResult.IsSuccessStatusCode)
                    {
                        if (jsonCallResult.StatusCode.Equals(HttpStatusCode.ProxyAuthenticationRequired))
                        {
                            DialogResult resultProxyAuth = ProxyAuthentification();
                            if (resultProxyAuth.Equals(DialogResult.Cancel))
                                return null;
                        }
                        else
                        {
                            string strResult = await jsonCallResult.Content.ReadAsStringAsync().ConfigureAwait(false);
                            return null;
                        }
                    }
                    else
                        return null;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Worker entry point. It swallows every exception, so the thread ends quietly and the
        /// getter returns whatever list the field holds.
        /// </summary>
        protected void RecupereVersionsLogicielFlux()
        {
            try
            {
                this._listeVersionsLogiciel = this.RecupereVersionsLogiciel();
            }
            catch
            { }
        }

        /// <summary>
        /// Loops until one response is read and parsed. A 407 status retries after the dialog for
        /// as long as the user does not cancel. A connection failure or any other HTTP status
        /// throws at once, and other web errors are retried up to five times in total.
        /// </summary>
        private List<VersionLogiciel> RecupereVersionsLogiciel()
        {
            WebRequest wreq = null;
            WebResponse wresp = null;
            Stream dataStream = null;
            StreamReader sr = null;
            int tryCount = 0;

            this._listeVersionsLogiciel = new List<VersionLogiciel>();
            try
            {
                bool essayDownload = false;
                while (essayDownload == false)
                {
                    try
                    {
                        // Sets TLS 1.2 for the whole process, not only for this request.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        wreq = CreateWebRequest();
                        wresp = wreq.GetResponse();
                        dataStream = wresp.GetResponseStream();

                        // Decodes the body with the platform default encoding, not with a charset
                        // taken from the response.
                        sr = new StreamReader(dataStream, Encoding.Default);
                        String strTmp = sr.ReadToEnd();

                        VersionLogiciel versionLogiciel = new VersionLogiciel();
                        int versionCount = 0;
                        foreach (string str in strTmp.Split('\n'))
                        {
                            if (str.ToLower().Contains("versionpub"))
                            {
                                // création du logiciel
                                versionLogiciel = new VersionLogiciel();
                                // Takes the text between the first '>' and the first "</". For
                                // example, "<versionpub> 10.4.2 </versionpub>" gives "10.4.2".
                                versionLogiciel.VersionApplication = str.Substring(str.IndexOf('>') + 1, str.IndexOf("</") - str.IndexOf('>') - 1).Trim();
                                string strId_Lot = "";
                                var x = versionLogiciel.VersionApplication.ToLower().IndexOf("ver");
                                // Only a "ver" found after position 0 splits the value into a
                                // batch and a version. When "ver" is missing or starts the text,
                                // the else branch parses the whole value.
                                if (x > 0)
                                {
                                    // For example, with "10.4.2_ver5" the separator is '_'. The
                                    // batch is "5", taken from the text after the separator, and
                                    // VersionCalc is 10.4.2, taken from the text before it.
                                    // The text is cut at that separator, which may also occur
                                    // earlier (a dot). The regex keeps only digits, '&', ',' and '.'.
                                    strId_Lot = (Regex.Replace(versionLogiciel.VersionApplication.Substring(x), @"[^0-9&,&.]", string.Empty));
                                    versionLogiciel.ID_Lot = strId_Lot;

                                    Version x1;
                                    // Substring(0, x - 1) drops the one separator character just
                                    // before "ver". If parsing fails, VersionCalc stays null.
                                    if (Version.TryParse(
                                            (Regex.Replace(versionLogiciel.VersionApplication.Substring(0, x - 1), @"[^0-9&,&.]", string.Empty)),
                                            out x1))
                                    {
                                        versionLogiciel.VersionCalc = x1;
                                    }
                                }
                                else
                                {
                                    Version x1;
                                    // Version.TryParse needs at least major.minor. "10.4" parses,
                                    // but "7" fails and leaves VersionCalc null.
                                    if (Version.TryParse(
                                            (Regex.Replace(versionLogiciel.VersionApplication, @"[^0-9&,&.]", string.Empty)),
                                            out x1))
                                    {
                                        versionLogiciel.VersionCalc = x1;
                                    }
                                }
                                this._listeVersionsLogiciel.Add(versionLogiciel);
                                versionCount++;
                            }
                            // A signature line is attached to the most recently added version, so
                            // each signature line is expected after its versionpub line.
                            if (str.ToLower().Contains("signature"))
                            {
                                this._listeVersionsLogiciel[versionCount - 1].SignatureApplication = str.Substring(str.IndexOf('>') + 1, str.IndexOf("</") - str.IndexOf('>') - 1).Trim();
                            }
                        }
                        essayDownload = true;
                    }
                    catch (WebException we)
                    {
                        // HTTP error statuses arrive as a WebException with the response attached.
                        if (we.Response is HttpWebResponse response)
                        {
                            response.Close(); // the status stays readable; the connection is released
                            // For 407, any dialog result other than Cancel loops again with a
                            // fresh request. These retries do not count toward tryCount.
                            if (response.StatusCode.Equals(HttpStatusCode.ProxyAuthenticationRequired))
                            {
                                DialogResult resultProxyAuth = ProxyAuthentification();
                                // The break leaves the loop without parsing anything, so the
                                // method returns the list as it stands, normally empty.
                                if (resultProxyAuth.Equals(DialogResult.Cancel))
                                    break;
                                if (wresp != null)
                                    wresp.Close();
                                if (wreq != null)
                                    wreq = null;
                            }
                            else
                            {
                                throw new Exception("Une erreur a été détecté lors de l'accès au site ePMSI, erreur : " + response.StatusCode.ToString(), we);
                            }
                        }
                        else if (we.Status == WebExceptionStatus.ConnectFailure)
                        {
                            // Connection failures are not retried.
                            throw new Exception("Erreur de connexion a l'ePMSI-INFO." + Environment.NewLine + Environment.NewLine + we.Message, we);
                        }
                        else
                        {
                            // Other failures, such as a timeout, are retried, and the fifth one
                            // throws.
                            tryCount++;
                            if (tryCount >= 5)
                                throw new Exception("Une erreur s'est produite, l'accès au site ePMSI est impossible. Exception : " + we.Status.ToString() + ".", we);
                        }
                    }
                }

            }
            catch
            {
                // Rethrows with the original stack, so RecupereVersionsLogicielFlux swallows it
                // after the finally block has run.
                throw;
            }
            finally
            {
                // Closes what the last attempt opened, both on success and when an exception is
                // thrown.
                if (wresp != null)
                    wresp.Close();
                if (dataStream != null)
                    dataStream.Close();
                if (sr != null)
                    sr.Close();
            }
            return this._listeVersionsLogiciel;
        }

        /// <summary>
        /// Shows a modal dialog from the worker thread. Only its Cancel result stops the proxy
        /// retries.
        /// </summary>
        private DialogResult ProxyAuthentification()
        {
            CheckForUpdatesProxyAuthenticationForm proxyAuthForm = new CheckForUpdatesProxyAuthenticationForm();
            proxyAuthForm.ShowDialog();
            return proxyAuthForm.DialogResult;
        }

        /// <summary>
        /// Picks the proxy in this order: ProxyParam if set, otherwise the proxy from the
        /// configuration file, which is reloaded on every call. Without a configured proxy, the
        /// request uses the current user's default credentials. It also changes process-wide
        /// settings: the default proxy's credentials, the certificate callback and the TLS version.
        /// </summary>
        private WebRequest CreateWebRequest()
        {
            // Creates an HttpWebRequest for the specified URL.
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            // The callback is global, so it applies to every HTTPS request the process makes after
            // this point.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            WebRequest wreq = WebRequest.Create(new Uri(this.GetUrlInfo()));
            if (this._proxyParam != null)
            {
                wreq.Proxy = this._proxyParam;
            }
            else
            {
                EPOPClientConfiguration config = new EPOPClientConfiguration();
                config.LoadFromFile();
                if (config.UseProxy)
                {
                    wreq.Proxy = Library.CreateProxy(config.UseProxy, config.ProxyHost, config.ProxyPort, config.UseProxyAutentification, config.ProxyUser, config.ProxyPassword);
                }
                else
                {
                    wreq.Credentials = CredentialCache.DefaultCredentials;
                }
            }
            return wreq;
        }

        /// <summary>
        /// Accepts a server certificate only when SslPolicyErrors is None, that is, when the
        /// standard validation found no problem.
        /// </summary>
        public bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// The worker thread runs once per instance, and its state tells the getter whether to
        /// start it or wait for it.
        /// </summary>
        private Thread _recupereVersion;
        /// <summary>
        /// Holds the query values after the u defaults have been replaced. GetUrlInfo reads them
        /// each time a request is built.
        /// </summary>
        protected class ParamVersions
        {
            private string _idArchive;
            public string IdArchive
            {
                get { return _idArchive; }
                set { _idArchive = value; }
            }

            private Quatevia.ePMSI.Tools.EnumParamEpmsi.StatutEtab _statut;
            public Quatevia.ePMSI.Tools.EnumParamEpmsi.StatutEtab Statut
            {
                get { return _statut; }
                set { _statut = value; }
            }

            private Quatevia.ePMSI.Tools.EnumParamEpmsi.ChampPMSI _champPMSI;
            public Quatevia.ePMSI.Tools.EnumParamEpmsi.ChampPMSI ChampPMSI
            {
                get { return _champPMSI; }
                set { _champPMSI = value; }
            }

            private int _annee;
            public int Annee
            {
                get { return _annee; }
                set { _annee = value; }
            }

            private int? _periode;
            public int? Periode
            {
                get { return _periode; }
                set { _periode = value; }
            }
        }
    }
}
