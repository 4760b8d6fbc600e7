/*
 * Keeps a list of archive files, each described by metadata read from the archive itself, and
 * either exports them to a folder or transmits them to a remote platform over HTTP. AddFile
 * validates each archive in a per-instance working folder and records a hash of its content.
 * Export and transmission re-use that folder through CreateTemporary and DeleteTemporary around
 * each archive. Connect sets up one of two transports, and the Transmitter and Url properties fall
 * back between them. Transmission posts each file's metadata to "transmitPmsi", then splits the
 * archive into parts and posts them in order to "transmitFilesPmsi" with retries, reporting
 * progress through the Progression event.
 */
using Quatevia.ePMSI.Network;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Quatevia.ePMSI;

namespace Quatevia.ePMSI {

  public class Basket {
    // Location of files to be signed
    private static readonly List<string> filesPathToSign;
    // Fingerprint of signed files
    private static string epopSigning = string.Empty;
    /// <summary>
    /// Counter for the IDs given to added files. It is incremented before use, so the first file
    /// gets "1". Clear and the Remove methods never reset it, so an ID is not reused within one
    /// instance.
    /// </summary>
    private int lastID = 0;
    private List<BasketFileDesc> filesDesc = new List<BasketFileDesc>();
    /// <summary>
    /// Root of this instance's working folder. DeleteTemporary removes it entirely, including both
    /// subfolders below.
    /// </summary>
    private string temporaryPath = "";
    /// <summary>
    /// Set by Export to the last target file written and emptied by every add, remove or clear, so
    /// BasketPath is empty again once the list changes after an export.
    /// </summary>
    private string basketPath = "";
    private string login = "";
    private string password = "";
    private string comments = "";
    /// <summary>
    /// Set only by the relay overload of Connect and cleared by Disconnect.
    /// </summary>
    private BasketTransmitterProxy transmitterProxy = null;
    /// <summary>
    /// Set by the direct overload of Connect, or created on demand by the Transmitter property when
    /// no transport is set.
    /// </summary>
    private BasketTransmitter transmitter = null;
    private Quatevia.ePMSI.Network.NetworkClientDispatcher dispatcher = null;
    private string temporaryFolderPath, temporaryActiviteFolderPath;
    private NetworkEventLog eventLog;
    /// <summary>
    /// Backing field of CancelNeeded. It is checked at fixed points during transmission and cleared
    /// when a stop is honoured.
    /// </summary>
    private bool stopTransfert = false;

    /// <summary>
    /// Runs once per process before Basket is first used. It lists the assembly's own file as the
    /// file to sign and computes the shared signature from it. If CalculateEpopSigning throws, the
    /// type fails to initialize.
    /// </summary>
    static Basket() {
      filesPathToSign = null;
      epopSigning = string.Empty;

      filesPathToSign = new List<string>();
      String executablePath = Assembly.GetAssembly(typeof(Basket)).Location;
      string basePath = Path.GetDirectoryName(executablePath) + @"\";
      // The assembly file is listed only if its path is non-empty and its folder exists; otherwise
      // the list stays empty and the signature is computed over no files.
      if (!executablePath.Equals(string.Empty) && Directory.Exists(basePath)) {
        filesPathToSign.Add(executablePath);
      }

      // Must come after the list is filled, since the signature is computed from exactly the files
      // listed at this point.
      epopSigning = CalculateEpopSigning();
    }

    /// <summary>
    /// Each basket gets its own working folder under the application data folder, named after a
    /// fresh random file name, so two baskets never share working files.
    /// </summary>
    public Basket() {
      this.temporaryPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
      if (!this.temporaryPath.EndsWith(@"\")) this.temporaryPath = this.temporaryPath + @"\";
      // The working root becomes <application data>\QUATEVIA\<random name>. Nothing is created on
      // disk here; CreateTemporary builds the two subfolders when they are needed.
      this.temporaryPath = this.temporaryPath + @"QUATEVIA\" + Path.GetRandomFileName();
      this.temporaryFolderPath = this.temporaryPath + @"\Temporaire";
      this.temporaryActiviteFolderPath = this.temporaryPath + @"\TemporaireActivite";
    }

    /// <summary>
    /// Falls back to the application data folder when the given path is null, empty or not an
    /// existing folder, then builds the same per-instance layout as the parameterless constructor.
    /// </summary>
    public Basket(string temporaryPath) {
      if ((temporaryPath == null) || (temporaryPath.Equals(string.Empty)) || !Directory.Exists(temporaryPath))
        this.temporaryPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
      else
        this.temporaryPath = temporaryPath;
      if (!this.temporaryPath.EndsWith(@"\")) this.temporaryPath = this.temporaryPath + @"\";
      this.temporaryPath = this.temporaryPath + @"QUATEVIA\" + Path.GetRandomFileName();
      this.temporaryFolderPath = this.temporaryPath + @"\Temporaire";
      this.temporaryActiviteFolderPath = this.temporaryPath + @"\TemporaireActivite";
    }

    // Log des actions
    public event BasketProgressionEventHandler Progression;

    /// <summary>
    /// Raises Progression and, only when it has subscribers, also writes the step and message to
    /// the event log. With no subscribers, nothing is logged either.
    /// </summary>
    private void OnProgression(BasketProgressionType type, string step, string message) {
      if (Progression != null) {
        var evt = new BasketProgressionEventArgs(type, step, message);
        Progression(this, evt);

        if (eventLog != null) {
          eventLog.AddEvent(new NetworkEvent(NetworkEventType.Misc, "", step, message));
        }
      }
    }
    #region Gestion du client
    /// <summary>
    /// Drops any previous connection first, then stores the credentials and starts a dispatcher
    /// listener before connecting. The connection Id that is returned ties the proxy transmitter to
    /// that one connection.
    /// </summary>
    public void Connect(string ipAddress, int port, string epmsiUser, string epmsiPassword, bool encryptTransmission) {
      this.Disconnect();
      this.login = epmsiUser;
      this.password = epmsiPassword;
      this.dispatcher = new NetworkClientDispatcher();
      // The event log is handed to the listener before Listen is called.
      this.dispatcher.Listener.EventLog = this.eventLog;
      this.dispatcher.Listen();
      int Id = this.dispatcher.Connect(ipAddress, port);
      if (encryptTransmission) {
        // Encryption is switched on for the opened connection before the proxy transmitter is
        // built on it.
        this.dispatcher.Listener.ConnectionById(Id).EncryptTransmission = true;
        }
      this.transmitterProxy = new BasketTransmitterProxy(this.dispatcher, Id);
    }
    /// <summary>
    /// Direct mode only builds and configures a BasketTransmitter; no network call is made here. A
    /// null or empty URL keeps the transmitter's own default address.
    /// </summary>
    public void Connect(string epmsiURL, string epmsiUser, string epmsiPassword, bool useProxy, string proxyHost, int proxyPort, bool useProxyAutentification, string proxyUser, string proxyPassword) {
      this.Disconnect();
      this.login = epmsiUser;
      this.password = epmsiPassword;
      this.transmitter = new BasketTransmitter();
      if ((epmsiURL != null) && (!epmsiURL.Equals(string.Empty)))
        this.transmitter.Url = epmsiURL;
      this.transmitter.UseProxy = useProxy;
      this.transmitter.ProxyHost = proxyHost;
      this.transmitter.ProxyPort = proxyPort;
      this.transmitter.UseProxyAutentification = useProxyAutentification;
      this.transmitter.ProxyUser = proxyUser;
      this.transmitter.ProxyPassword = proxyPassword;
    }
    /// <summary>
    /// Closes the dispatcher unless it is already closed, flushes the event log if one is set, and
    /// clears both transports. After this, the Transmitter property builds a fresh direct
    /// transmitter on its next use.
    /// </summary>
    public void Disconnect() {
      if (this.dispatcher != null) {
        if (this.dispatcher.State != NetworkListenerState.Closed)
          this.dispatcher.Close();
        this.dispatcher = null;
      }
      if (this.EventLog != null) {
        this.EventLog.Flush();
      }
      this.transmitterProxy = null;
      this.transmitter = null;
    }
    #endregion
    #region Gestion de la liste des fichiers à transmettre
    /// <summary>
    /// Returns the first file whose archive type equals the given text, or null when none matches.
    /// </summary>
    public BasketFileDesc FindFileByType(string type) {
      BasketFileDesc fileDesc = filesDesc.Find(delegate (BasketFileDesc basketFileDesc) { return basketFileDesc.TypeArchive.Equals(type); });
      return fileDesc;
    }
    public BasketFileDesc FindFileById(int id) {
      // IDs are stored as strings, so the integer is converted before comparing; for example, 3
      // matches the ID "3".
      BasketFileDesc fileDesc = filesDesc.Find(delegate (BasketFileDesc basketFileDesc) { return basketFileDesc.ID.Equals(id.ToString()); });
      return fileDesc;
    }
    public BasketFileDesc FindFileByPath(string path) {
      // Exact, case-sensitive string comparison. The same file given with different casing or
      // another form of the path is not found, so it is not treated as a duplicate.
      BasketFileDesc fileDesc = filesDesc.Find(delegate (BasketFileDesc basketFileDesc) { return basketFileDesc.FilePath.Equals(path); });
      return fileDesc;
    }
    /// <summary>
    /// Rejects a path that is already listed. It then validates the archive and reads its metadata
    /// in a freshly emptied working folder, and appends a descriptor only if both checks pass. The
    /// working folder is removed whether or not the file was accepted.
    /// </summary>
    public void AddFile(string filePath) {
      if (FindFileByPath(filePath) != null)
        throw new BasketException("'" + filePath + "' already added !");
      ePOPArchive archive = new ePOPArchive();
      try {
        CreateTemporary();
        archive.RepertoireTemporaire = temporaryFolderPath;
        if ((!archive.verifieArchive(filePath)) || (!archive.recupereInfosArchive(filePath)))
          throw new BasketException("'" + filePath + "' cannot be added !");
        BasketFileDesc fileDesc = new BasketFileDesc();
        // The counter advances only after validation succeeds, so a rejected file uses no ID.
        lastID++;
        fileDesc.ID = lastID.ToString();
        fileDesc.Finess = archive.Finess;
        fileDesc.Annee = archive.Annee;
        fileDesc.ApplicationGeneratrice = archive.ApplicationGeneratrice;
        fileDesc.SignatureApplicationGeneratrice = archive.SignatureApplicationGeneratrice;
        fileDesc.SignaturePopTrouve = archive.SignaturePOP;
        fileDesc.ChampPMSI = archive.ChampPMSI;
        fileDesc.ApplicationCible = archive.ApplicationCible;
        fileDesc.Periode = archive.Periode;
        // The display period is year/two-digit period: year Y with period "3" gives "Y/03", and
        // period "0" gives "Y/00".
        fileDesc.PeriodeAffichage = archive.Annee + "/" + ((archive.Periode.Equals("0")) ? "00" : archive.Periode.PadLeft(2, '0'));
        fileDesc.TypeArchive = archive.TypeArchive;
        fileDesc.ArchiveID = archive.ArchiveID;
        fileDesc.Statut = archive.Statut;
        fileDesc.FilePath = filePath;
        // This hash is compared again in Export, which refuses the file if its content has changed
        // since it was added.
        fileDesc.SignatureFichier = ControlIntegrite.CalculHashFile(filePath);
        fileDesc.Commentaire = archive.Commentaire;
        filesDesc.Add(fileDesc);
        // Any earlier export no longer matches the list, so the exported path is forgotten.
        basketPath = string.Empty;
      } finally {
        archive = null;
        DeleteTemporary();
      }
    }
    /// <summary>
    /// Writes a "Panier" document with one "Fichier" element per listed file. Each element holds
    /// the header, the establishment, the period and the comment as CDATA, using the system's
    /// default ANSI encoding.
    /// </summary>
    public void GenerateXMLBasket(string filePath) {
      XmlWriter xw = null;

      xw = new XmlTextWriter(filePath, System.Text.Encoding.Default);
      xw.WriteStartDocument(true);
      xw.WriteStartElement("Panier");
      foreach (BasketFileDesc basketFileDesc in filesDesc) {
        xw.WriteStartElement("Fichier");
        xw.WriteStartElement("Entete");
        xw.WriteCData(basketFileDesc.ApplicationGeneratrice);
        xw.WriteEndElement();
        xw.WriteStartElement("Etablissement");
        xw.WriteCData(basketFileDesc.Finess);
        xw.WriteEndElement();
        xw.WriteStartElement("Periode");
        // The period is written as "Periode/Annee", the reverse of the display order built in
        // AddFile.
        xw.WriteCData(basketFileDesc.Periode + "/" + basketFileDesc.Annee);
        xw.WriteEndElement();
        xw.WriteStartElement("Commentaire");
        xw.WriteCData(basketFileDesc.Commentaire);
        xw.WriteEndElement();
        xw.WriteEndElement();
      }
      xw.WriteEndDocument();
      xw.Flush();
      xw.Close();
    }
    /// <summary>
    /// Builds a one-table DataSet for display. Size and date are read from disk for each file, so a
    /// file deleted since it was added makes this method throw.
    /// </summary>
    public DataSet ToDataset() {
      DataSet result = new DataSet("Panier");
      DataTable dt = new DataTable("Panier");
      dt.Columns.Add("Fichier", typeof(String));
      dt.Columns.Add("Entete", typeof(String));
      dt.Columns.Add("Etablissement", typeof(String));
      dt.Columns.Add("Etat", typeof(String));
      dt.Columns.Add("Periode", typeof(String));
      dt.Columns.Add("Chemin", typeof(String));
      dt.Columns.Add("Commentaire", typeof(String));
      dt.Columns.Add("TYPE", typeof(String));
      dt.Columns.Add("SIZE", typeof(long));
      dt.Columns.Add("DATE", typeof(DateTime));
      dt.Columns.Add("ID", typeof(String));
      result.Tables.Add(dt);
      foreach (BasketFileDesc basketFileDesc in filesDesc) {
        DataRow dr = dt.NewRow();
        dr["Chemin"] = basketFileDesc.FilePath;
        dr["Fichier"] = new FileInfo(basketFileDesc.FilePath).Name;
        dr["Entete"] = basketFileDesc.ApplicationGeneratrice;
        dr["Etablissement"] = basketFileDesc.Finess;
        dr["Etat"] = basketFileDesc.Statut;
        dr["Periode"] = basketFileDesc.PeriodeAffichage;
        dr["Commentaire"] = basketFileDesc.Commentaire;
        dr["TYPE"] = basketFileDesc.TypeArchive;
        dr["SIZE"] = new FileInfo(basketFileDesc.FilePath).Length;
        dr["DATE"] = new FileInfo(basketFileDesc.FilePath).LastWriteTime;
        dr["ID"] = basketFileDesc.ID;
        dt.Rows.Add(dr);
      }
      return result;
    }

    public void RemoveFileAt(int fileIndex) {
      // Out-of-range indexes are ignored rather than raising an error.
      if ((fileIndex < 0) || (fileIndex >= filesDesc.Count)) return;
      filesDesc.RemoveAt(fileIndex);
      basketPath = string.Empty;
    }
    public void RemoveFile(BasketFileDesc fileDesc) {
      // A null descriptor, or one that is not in the list, is ignored.
      if ((fileDesc == null) || (filesDesc.IndexOf(fileDesc) < 0)) return;
      filesDesc.Remove(fileDesc);
      basketPath = string.Empty;
    }
    public void RemoveFile(string filePath) {
      // The path is trimmed first; a blank path, or one that is not listed, does nothing.
      filePath = filePath.Trim();
      BasketFileDesc fileDesc = null;
      if (!filePath.Equals(string.Empty)) {
        if ((fileDesc = FindFileByPath(filePath)) != null)
          RemoveFile(fileDesc);
      }
    }
    public void Clear() {
      // Unlike the list, lastID is kept, so files added later continue the ID sequence.
      filesDesc.Clear();
      basketPath = string.Empty;
    }
    #endregion
    #region Gestion du panier
    /// <summary>
    /// Checks every file before writing any: each must still exist and must still hash to the value
    /// recorded by AddFile. Each archive is then regenerated into the target folder and signed with
    /// the process-wide signature.
    /// </summary>
    public void Export(string basketPath) {
      foreach (BasketFileDesc basketFileDesc in filesDesc) {
        if (!(new FileInfo(basketFileDesc.FilePath)).Exists)
          throw new BasketException("'" + basketFileDesc.FilePath + "' not found !");
        if (basketFileDesc.SignatureFichier != ControlIntegrite.CalculHashFile(basketFileDesc.FilePath))
          throw new BasketException("'" + basketFileDesc.FilePath + "' has been modified !");
      }
      // Refuses a target path inside the assembly's folder.
      if (basketPath.StartsWith(Path.GetDirectoryName(Assembly.GetAssembly(typeof(Basket)).Location)))
        throw new BasketException("Vous ne pouvez pas exporter l'utilitaire l'intérieur de son répertoire");

      try {
        // store basket files into target directory
        foreach (BasketFileDesc basketFileDesc in filesDesc) {
          // The target name is Finess.Type.Year.Period; for example, finess "F", type "T", year
          // "Y" and period "3" give "F.T.Y.3". Two files with the same four values map to the same
          // target name.
          String targetFilePath = basketPath + @"\" + basketFileDesc.Finess + "." + basketFileDesc.TypeArchive + "." + basketFileDesc.Annee + "." + basketFileDesc.Periode;
          ePOPArchive archive = new ePOPArchive();
          // Each archive gets a freshly emptied working folder, and the finally block removes it
          // again before the next archive.
          CreateTemporary();
          try {
            archive.RepertoireTemporaire = temporaryFolderPath;
            if (!archive.genereFichierePMSI(basketFileDesc.FilePath, targetFilePath, epopSigning, true, ""))
              throw new BasketException("Unable to copy file !");
            // After the loop, BasketPath holds the last file written.
            this.basketPath = targetFilePath;
          } finally {
            archive = null;
            DeleteTemporary();
          }
        }
      } catch (Exception e) {
        // Every failure in the copy loop, including the BasketException thrown above, reaches the
        // caller wrapped in a new BasketException.
        throw new BasketException("Unable to copy file !", e);
      }
    }
    #endregion
    #region Transmission du panier
    /// <summary>
    /// Blocks the caller until the whole transmission ends. An exception that escapes the async
    /// method surfaces from Wait wrapped in an AggregateException.
    /// </summary>
    public bool TransmitPanier() {
      var proc = TransmitPanierAsync();
      proc.Wait();
      return proc.Result;
    }

    // méthode asynchrone d'envoi de requete et de recup des données
    private async Task<ResultReponseJson> TransmitFileAsync(BasketFileDesc fileDesc) {
      string url = this.Url + (this.Url.EndsWith("/") ? "" : "/") + "transmitPmsi";
      // This setting is process-wide: it applies to every later connection made through the
      // framework's HTTP stack, not only to this request.
      ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
      string content = "";
      ResultReponseJson result = null;

      var httpClientHandler = new HttpClientHandler
      {
        Proxy = this.Transmitter.CreerProxyEpop(),
        UseProxy = true,
      };
      using (HttpClient httpClient = new HttpClient(httpClientHandler)) {
        httpClient.DefaultRequestHeaders.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
        // A one-minute limit; if the server is slower, SendAsync throws and the caller sees the
        // exception.
        httpClient.Timeout = new TimeSpan(0, 1, 0);

        // les parametres sont transmis via la variable MultipartFormDataContent
        MultipartFormDataContent requestContent = new MultipartFormDataContent();
        // Null values are sent as empty strings. The "Application_Generatrice" field carries
        // TypeArchive, not the ApplicationGeneratrice property.
        requestContent.Add(new StringContent(this.login ?? ""), "user");
        requestContent.Add(new StringContent(this.password ?? ""), "password");
        requestContent.Add(new StringContent(fileDesc.Annee ?? ""), "annee");
        requestContent.Add(new StringContent(fileDesc.Periode ?? ""), "periode");
        requestContent.Add(new StringContent(fileDesc.Finess ?? ""), "geo");
        requestContent.Add(new StringContent(fileDesc.Statut ?? ""), "type_geo");
        requestContent.Add(new StringContent(fileDesc.ChampPMSI ?? ""), "champ");
        requestContent.Add(new StringContent(fileDesc.ApplicationCible ?? ""), "Application_Cible");
        requestContent.Add(new StringContent(fileDesc.TypeArchive ?? ""), "Application_Generatrice");

        using (var request = new HttpRequestMessage(HttpMethod.Post, url)) {
          request.Version = System.Net.HttpVersion.Version11;
          request.Content = requestContent;

          using (HttpResponseMessage response = await httpClient.SendAsync(request)) {
            content = await response.Content.ReadAsStringAsync();

            // nouveau format JSON, l'ancien format reste géré
            if (content.ToLower().StartsWith("{\"success\"")) {
              result = JsonConvert.DeserializeObject<ResultReponseJson>(content);
            } else {
              result = ResultReponseJson.DeserializeDepuisAncienFormat(content);
            }
          }
        }
      }

      return result;
    }

    // méthode asynchrone générale
    private async Task<bool> TransmitPanierAsync() {
      // Clears any cancel request left over from before, so only a request made during this run
      // can stop it.
      this.CancelNeeded = false;
      try {
        Transmitter.TestURL();
      } catch (Exception ex) {
        // If the server cannot be reached, nothing is sent; the whole exception text is put in the
        // step argument and the run returns false.
        OnProgression(BasketProgressionType.Error, "Erreur de connexion au serveur : " + ex.ToString(), "");
        return false;
      }

      // le txt de retour avec pas mal d'infos !
      string texteTransfertEPOP = "";

      // pour chaque fichier
      for (int i = 0; i < FilesCount; i++) {
        // surveille le temps de transfert
        Stopwatch timeWatcher = Stopwatch.StartNew();
        var fileDesc = this[i];

        OnProgression(BasketProgressionType.Information, "Début de la transmission du fichier : " + new FileInfo(fileDesc.FilePath).Name + ", le " + DateTime.Now.ToShortDateString() + " à " + DateTime.Now.ToShortTimeString() + "...", "");
        if (TestCancelNeeded()) {
          return false;
        }

        try {
          // Send files
          Transmitter.Clear();
          Transmitter.Add("user", this.login);
          Transmitter.Add("password", this.password);
          Transmitter.Add("champ", fileDesc.ChampPMSI);
          Transmitter.Add("annee", fileDesc.Annee);
          Transmitter.Add("periode", fileDesc.Periode);
          Transmitter.Add("Application_Cible", fileDesc.ApplicationCible);
          Transmitter.Add("Application_Generatrice", fileDesc.TypeArchive);
          Transmitter.Add("type_geo", fileDesc.Statut);
          Transmitter.Add("geo", fileDesc.Finess);

          if (TestCancelNeeded()) {
            return false;
          }

          // Blocks on the metadata post. A refusal stops the whole basket, so later files are not
          // sent and earlier ones stay sent.
          ResultReponseJson reponseInitialeServeur = TransmitFileAsync(fileDesc).Result;
          if (!reponseInitialeServeur.Success) {
            OnProgression(BasketProgressionType.Error, "Erreur contrôles initiaux pour le fichier !", reponseInitialeServeur.MessagesAffichage);
            return false;
          }

          // Empties both working subfolders so that only this archive's parts end up in the
          // activity folder.
          CreateTemporary();
          // Decompress ePMSI archive
          ePOPArchive archive = new ePOPArchive();
          archive.RepertoireTemporaire = temporaryFolderPath;
          try {
            // Output name ApplicationGeneratrice.Annee.Periode inside the activity folder; the
            // last argument makes the parts land in that same folder.
            string repPanierDesFichiers = temporaryActiviteFolderPath + @"\" + this[i].ApplicationGeneratrice + "." + this[i].Annee + "." + this[i].Periode;

            // check ePMSI file and store it in the activity folder
            if (!archive.genereFichierePMSI(fileDesc.FilePath, repPanierDesFichiers, Basket.epopSigning, false, this.temporaryActiviteFolderPath)) {
              OnProgression(BasketProgressionType.Error, "Erreur creation fichier transfert !", "");
              return false;
            }

            if (TestCancelNeeded()) {
              return false;
            }

            // Find generate input file for ePMSI
            DirectoryInfo directory = new DirectoryInfo(temporaryActiviteFolderPath);
            // Every file found in the activity folder is treated as a part to send.
            List<FileInfo> extractedFiles = new List<FileInfo>(directory.GetFiles());
            // tri selon le numéro de partie contenu dans le nom du fichier
            extractedFiles.Sort(delegate (FileInfo f1, FileInfo f2) {
              string[] nomFichierSplitPart1 = Path.GetFileName(f1.Name).Split('.');
              string[] nomFichierSplitPart2 = Path.GetFileName(f2.Name).Split('.');
              // The sort key is the third-from-last dot-separated segment, parsed as an integer.
              // For example, "A.B.10.C.D" sorts after "A.B.9.C.D" in numeric order rather than
              // text order. A name with fewer segments, or with a non-numeric segment there, makes
              // the sort throw, and the outer catch reports it.
              return int.Parse(nomFichierSplitPart1[nomFichierSplitPart1.Length - 3]).CompareTo(int.Parse(nomFichierSplitPart2[nomFichierSplitPart2.Length - 3]));
            });
            if (extractedFiles.Count > 1) OnProgression(BasketProgressionType.Information, "Le fichier envoyé a été découpé en " + extractedFiles.Count.ToString() + " parties.", "");

            // Send ePMSI archives
            int count = extractedFiles.Count;
            // One-based number of the next part to send. It is kept across retry passes, so a
            // retry resumes where the last accepted part left off.
            int fileNumber = 1;
            Stopwatch watcher = null;

            // Risque d'erreur selon le débit ou la charge du serveur : 3 essais, puis on demande s'il faut retenter.
            string url0 = this.Url;
            string url = url0 + (this.Url.EndsWith("/") ? "" : "/") + "transmitFilesPmsi";
            ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // Number of failing passes allowed before the user is asked whether to retry.
            int nbRessais = 3;
            bool refairTransfert = false;
            int compteurTransmission = 0;
            // Counts the restarts the user has approved and is used only to number attempts in
            // messages: the shown attempt is compteurTransmission + compteurJourRecommence × 3.
            // For example, the second pass after one restart shows 5.
            int compteurJourRecommence = 0;
            // Starts as the initial reply, so the catch below has messages to show even if no part
            // has been answered yet.
            ResultReponseJson status = reponseInitialeServeur;
            // The loop exits when refairTransfert becomes true: either a pass over the parts not
            // yet accepted succeeded, or compteurTransmission has gone past nbRessais. With
            // nbRessais = 3, passes 1 to 3 leave it false and a fourth pass sets it true before
            // trying, so that pass is the last unless the user asks for another round. A pass
            // starts again at the first part the server has not accepted.
            while (refairTransfert == false) {
              compteurTransmission++;
              refairTransfert = (compteurTransmission > nbRessais);
              try {
                var httpClientHandler = new HttpClientHandler
                {
                  Proxy = this.Transmitter.CreerProxyEpop(),
                  UseProxy = true,
                };
                using (HttpClient httpClient = new HttpClient(httpClientHandler)) {
                  httpClient.DefaultRequestHeaders.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
                  // Each part request may take up to three minutes.
                  httpClient.Timeout = new TimeSpan(0, 3, 0);

                  // les parametres sont transmis via la variable MultipartFormDataContent
                  foreach (FileInfo extractedFile in extractedFiles.GetRange(fileNumber - 1, count - fileNumber + 1)) {
                    watcher = Stopwatch.StartNew();

                    MultipartFormDataContent requestContent = new MultipartFormDataContent();
                    requestContent.Add(new StringContent(this.login ?? ""), "user");
                    requestContent.Add(new StringContent(this.password ?? ""), "password");
                    requestContent.Add(new StringContent(fileDesc.Annee ?? ""), "annee");
                    requestContent.Add(new StringContent(fileDesc.Periode ?? ""), "periode");
                    requestContent.Add(new StringContent(fileDesc.Finess ?? ""), "geo");
                    requestContent.Add(new StringContent(fileDesc.Statut ?? ""), "type_geo");
                    requestContent.Add(new StringContent(fileDesc.ChampPMSI ?? ""), "champ");
                    requestContent.Add(new StringContent(fileDesc.ApplicationCible ?? ""), "Application_Cible");
                    requestContent.Add(new StringContent(fileDesc.TypeArchive ?? ""), "Application_Generatrice");

                    // The "TEST_Epmsi" name is added twice: first as a text field, then as the
                    // file part that carries the part's bytes and file name.
                    HttpContent stepPmsi = new StringContent("TEST_Epmsi");
                    requestContent.Add(stepPmsi, "TEST_Epmsi");
                    // The file stream belongs to requestContent, which closes it when it is
                    // disposed.
                    stepPmsi = new StreamContent(new FileStream(extractedFile.FullName, FileMode.Open));
                    stepPmsi.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                      Name = "TEST_Epmsi",
                      FileName = extractedFile.Name ?? ""
                    };
                    requestContent.Add(stepPmsi);

                    if (TestCancelNeeded()) {
                      requestContent.Dispose(); // closes the part file
                      return false;
                    }

                    using (var request = new HttpRequestMessage(HttpMethod.Post, url)) {
                      request.Version = System.Net.HttpVersion.Version11;
                      request.Content = requestContent;

                      using (HttpResponseMessage response = await httpClient.SendAsync(request)) {
                        string content = await response.Content.ReadAsStringAsync();
                        // le contenu est en JSON
                        status = new ResultReponseJson();
                        watcher.Stop();
                        if (content.ToLower().StartsWith("{\"success\"")) {
                          status = JsonConvert.DeserializeObject<ResultReponseJson>(content);
                        } else {
                          status = ResultReponseJson.DeserializeDepuisAncienFormat(content);
                        }
                        if (status.Success) {
                          OnProgression(BasketProgressionType.Information, "    ..fichier n°" + fileNumber + " sur " + extractedFiles.Count + " transmis :  validé en " + (int)watcher.Elapsed.TotalSeconds + " seconde(s)", "");
                          // Setting this on success ends the while loop after the foreach, so a
                          // pass where every part is accepted is never repeated; a part that fails
                          // later in the pass sets it back.
                          refairTransfert = true;
                          // Only the last part's message is kept as the final text sent with the
                          // Done event, and only when it is non-blank and not the text "null".
                          if (fileNumber == count && !string.IsNullOrWhiteSpace(status.MessagesAffichage) && status.MessagesAffichage != "null") texteTransfertEPOP = status.MessagesAffichage;
                          fileNumber++;
                        } else {
                          OnProgression(BasketProgressionType.Error, "    ..fichier n°" + fileNumber + " sur " + extractedFiles.Count + " refusé !", status.MessagesAffichage);
                          // A refusal by the server ends the run at once; only exceptions lead to
                          // a retry.
                          return false;
                        }
                      }
                    }
                  }
                }
              } catch (Exception Ex) {
                // An exception while the last part is still pending is not retried: it is reported
                // and rethrown to the outer catch, which ends the run. With a single part,
                // fileNumber equals count from the start, so a one-part archive is never retried.
                if (fileNumber == count) { // correspond à tous les fichiers qui sont passés...
                  OnProgression(BasketProgressionType.Error, "    ..fichier n°" + fileNumber + " sur " + extractedFiles.Count + " refusé !", status.MessagesAffichage);
                  throw Ex;
                } else {
                  OnProgression(BasketProgressionType.Information, "    ..fichier n°" + fileNumber + " sur " + extractedFiles.Count + " refusé ! Essai n°" + (compteurTransmission + compteurJourRecommence * nbRessais) + " " + Ex.Message, "");
                  // Recomputes the same stop condition as at the top of the pass, since a
                  // successful earlier part may have set it to true.
                  refairTransfert = (compteurTransmission > nbRessais);
                }
                if (TestCancelNeeded()) {
                  return false; // pour pouvoir annuler la resoumission si problème
                }
                // After the third failing pass in a row, a dialog asks the user. Yes resets the
                // pass counter, giving three more passes from the first part not yet accepted; No
                // rethrows to the outer catch.
                if (compteurTransmission >= nbRessais) {
                  if (MessageBox.Show("Le transfert a échoué plus de " + nbRessais + " fois! Voulez-vous retenter l'exécution du transfert?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    compteurJourRecommence++;
                    compteurTransmission = 0;
                    refairTransfert = false;
                    continue;
                  } else {
                    throw Ex;
                  }
                }
              }
            }
          } finally {
            // The working folder is removed after each file, whether it was sent or failed.
            DeleteTemporary();
          }

          if (TestCancelNeeded()) {
            return false;
          }

          timeWatcher.Stop();
          // Formats the time spent on this file as hh:mm:ss; for example, 75 seconds gives
          // "00:01:15".
          String stepTime = String.Format("{0:00}:{1:00}:{2:00}", timeWatcher.Elapsed.Hours, timeWatcher.Elapsed.Minutes, timeWatcher.Elapsed.Seconds);

          OnProgression(BasketProgressionType.Information, "    Fin de la transmission du fichier : " + fileDesc.FilePath + stepTime,
                        "");
        
        } catch (Exception ex) {
          // Any exception while processing this file is reported with its full text, and the run
          // returns false; files sent earlier are not undone.
          OnProgression(BasketProgressionType.Error,
                        "Erreur de transmission du fichier !",
                        ex.ToString());
          return false;
        }
      }
      // The Done event carries the final part's server message, or an empty string if none was
      // kept.
      OnProgression(BasketProgressionType.Done, "Fin de la transmission du panier !", texteTransfertEPOP);
      return true;
    }
    #endregion

    /// <summary>
    /// Consumes a cancel request: it reports a warning and clears the flag, so one request stops
    /// one run.
    /// </summary>
    private bool TestCancelNeeded() {
      if (CancelNeeded) {
        OnProgression(BasketProgressionType.Warning, "Transfert interrompu !", "");
        CancelNeeded = false;
        return true;
      }
      return false;
    }

    #region Création fichiers temporaires
    /// <summary>
    /// Deletes and recreates both working subfolders so each archive starts from empty folders.
    /// Errors are swallowed, so the method never throws, and the folders may then still hold
    /// earlier content or be missing.
    /// </summary>
    private void CreateTemporary() {
      if (Directory.Exists(temporaryActiviteFolderPath)) {
        try {
          // If activity => clear!
          Directory.Delete(temporaryActiviteFolderPath, true);
        } catch {
        }
      }
      if (!Directory.Exists(temporaryActiviteFolderPath)) {
        try {
          Directory.CreateDirectory(temporaryActiviteFolderPath);
        } catch {
        }
      }
      if (Directory.Exists(temporaryFolderPath)) {
        try {
          // If activity => clear!
          Directory.Delete(temporaryFolderPath, true);
        } catch {
        }
      }
      if (!Directory.Exists(temporaryFolderPath)) {
        try {
          Directory.CreateDirectory(temporaryFolderPath);
        } catch {
        }
      }
    }

    /// <summary>
    /// Removes the whole instance root, including both subfolders; the next CreateTemporary
    /// rebuilds them. Errors are ignored.
    /// </summary>
    private void DeleteTemporary() {
      if (Directory.Exists(temporaryPath)) {
        try {
          // If activity => clear!
          Directory.Delete(temporaryPath, true);
        } catch {
        }
      }
    }

    #endregion

    /// <summary>
    /// Throws a BasketException naming the first listed file that is missing; otherwise it returns
    /// the signature computed over all listed files, in list order.
    /// </summary>
    static public string CalculateEpopSigning() {
      // vérification que tous les fichiers systèmes sont là !
      foreach (string fileName in filesPathToSign)
        if (!File.Exists(fileName))
          throw new BasketException("'" + fileName + "' is missing !");
      // calcul de la signature epop
      return ControlIntegrite.CalculVersion(filesPathToSign.ToArray());
    }

    #region Propriétés
    public string EpmsiLogin {
      get { return this.login; }
      set { this.login = value; }
    }

    public string EpmsiPassword {
      get { return this.password; }
      set { this.password = value; }
    }

    public string Comments {
      get { return this.comments; }
      set { this.comments = value; }
    }

    public int FilesCount {
      get { return filesDesc.Count; }
    }

    /// <summary>
    /// Returns null for an out-of-range index instead of throwing.
    /// </summary>
    public BasketFileDesc this[int index] {
      get {
        if ((index < 0) || (index >= filesDesc.Count))
          return null;
        return filesDesc[index];
      }
    }

    /// <summary>
    /// Empty until an export has written a file, and emptied again by any change to the list.
    /// </summary>
    public string BasketPath {
      get { return basketPath; }
    }

    /// <summary>
    /// The platform's address: the direct transmitter's, else (connected to the relay server) the
    /// default one.
    /// </summary>
    private string Url {
      get { return (this.transmitter != null) ? this.transmitter.Url : BasketTransmitter.DefaultUrl; }
    }

    /// <summary>
    /// Prefers the direct transmitter, then the relay proxy. With neither set, it creates and keeps
    /// a direct transmitter with default settings, which it keeps returning until Disconnect.
    /// </summary>
    public IBasketTransmitterInterface Transmitter {
      get {
        if (this.transmitter == null) {
          if (this.transmitterProxy != null) {
            return this.transmitterProxy;
          } else {
            this.transmitter = new BasketTransmitter();
            this.transmitter.CreerProxyEpop();
            return this.transmitter;
          }
        } else {
          return this.transmitter;
        }
      }
    }
    public Quatevia.ePMSI.Network.NetworkEventLog EventLog {
      get { return this.eventLog; }
      set { this.eventLog = value; }
    }
    /// <summary>
    /// Setting this to true asks a running transmission to stop at its next check; TestCancelNeeded
    /// resets it to false.
    /// </summary>
    public bool CancelNeeded {
      get { return this.stopTransfert; }
      set { this.stopTransfert = value; }
    }
    #endregion
  }
}
