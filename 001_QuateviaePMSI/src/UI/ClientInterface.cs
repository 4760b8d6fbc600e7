using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

using Quatevia.ePMSI.Network;
using System.IO;
using System.Security.Principal;
using System.Text;

namespace Quatevia.ePMSI.UI
{
  /// <summary>
  /// Represents a user interface drive for the SMSI client.
  /// </summary>
  public class ClientInterface : UserControl
  {
    /// <summary>
    /// Method that indicates to form that a transmission is in progress.
    /// </summary>
    /// <param name="message">Message to display in progression form.</param>
    private delegate void DelegateProgressionMessageType(string message);

    /// <summary>
    /// Last displayed form before the user control appears.
    /// </summary>
    /// <remarks>
    /// If form is closed while transfer is in progress, the user control
    /// should stop the transfer process.
    /// </remarks>
    private Form _form;

    /// <summary>
    /// *Delegate* for _form.FormClosed event.
    /// </summary>
    private FormClosedEventHandler _formClosedEventHandler;

    /// <summary>
    /// *Delegate* for _form.FormClosing event.
    /// </summary>
    private FormClosingEventHandler _formClosingEventHandler;

    /// <summary>
    /// Basket.
    /// </summary>
    private Basket _basket;

    /// <summary>
    /// Dialogue box to retrieve the contents of the basket.
    /// </summary>
    private OpenFileDialog _openFileDialog;

    /// <summary>
    /// Form transmission window.
    /// </summary>
    private ClientProgressionForm _progressionForm;

    /// <summary>
    /// Indicates for understanding whether the basket content has changed.
    /// </summary>
    /// <remarks>
    /// If the contents of the basket has changed, it must be recorded.
    /// </remarks>
    private bool _changed;

    /// <summary>
    /// Container used for the components of ClientInterface.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The button used to clear the basket contents.
    /// </summary>
    private Button _buttonClearBasket;

    /// <summary>
    /// The button used to generate a basket.
    /// </summary>
    private Button _buttonGenerateBasket;

    /// <summary>
    /// The button used to transmit basket contents.
    /// </summary>
    private Button _buttonTransmitBasket;

    /// <summary>
    /// GroupBox containing the contents of the basket.
    /// </summary>
    private GroupBox _groupBoxBasket;

    /// <summary>
    /// The button used to remove a file from the basket.
    /// </summary>
    private Button _buttonRemoveFromBasket;

    /// <summary>
    /// View of the basket.
    /// </summary>
    private DataGridView _dataGridViewBasket;

    /// <summary>
    /// The button used to add a file to the basket.
    /// </summary>
    private Button _buttonAddToBasket;

    /// <summary>
    /// GroupBox Config.
    /// </summary>
    private GroupBox _groupBoxConfig;

    /// <summary>
    /// Manager for the user interface configuratuion.
    /// </summary>
    private ConfigurationInterface _configurationInterface;

    /// <summary>
    /// Window title that belongs to the user interface.
    /// </summary>
    private string FormTitle
    {
      get
      {
        // Message boxes take the host window's title, or a fixed title when the control has no
        // parent form.
        if (ParentForm != null)
          return ParentForm.Text;

        return "SMSI - Client lourd";
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ClientInterface()
      : base()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Handles the Load event of the ClientInterface control.
    ///
    /// Create the basket.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void ClientInterface_Load(object sender, EventArgs e)
    {
      // Skipped in the designer so that opening the control there does not create a basket, a log
      // file or dialogs.
      if (!DesignMode)
      {
        try
        {
          _basket = new Basket(_configurationInterface.Configuration.TempPath);
        }
        catch (Exception ex)
        {
          // The error is shown and the control disabled before the exception propagates, leaving
          // the control unusable without a basket.
          MessageError(ex);
          Enabled = false;
          throw ex;
        }

        // The log and the progression handler are attached before the first display, so events
        // from the start are logged and shown.
        _basket.EventLog = SmsiLogCreate();
        _basket.Progression += new BasketProgressionEventHandler(Client_Progression);

        DataSet = _basket.ToDataset();

        _openFileDialog = new OpenFileDialog();
        _openFileDialog.CheckFileExists = true;
        _openFileDialog.DefaultExt = "ZIP";
        _openFileDialog.CheckPathExists = true;
        _openFileDialog.Filter = "Fichiers Zip sécurisés ePMSI (*.ZIP)|*.ZIP;*.zip";
        _openFileDialog.Multiselect = false;
        _openFileDialog.Title = "Sélectionnez un fichier à envoyer";

        _radioButtonActiveDirectory.Checked = true;

        // The comparison is made on the upper-cased account name, so the prefix matches in any
        // case.
        if (WindowsIdentity.GetCurrent().Name.ToUpper().StartsWith("QUATEVIA"))
          _groupBoxEpop.Visible = true;
        else
          _groupBoxEpop.Visible = false;
      }
    }


    /// <summary>
    /// Create a journal message SMSI.
    /// </summary>
    /// <returns>The newly created log.</returns>
    private NetworkEventLog SmsiLogCreate()
    {
      string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\QUATEVIA\\SMSI";
      var now = DateTime.Now;

      // The name has the form Log_YYYY-MM-DD_HHhMMmSSs.log, with each part padded to two digits,
      // so month 3 gives "03". A file name therefore matches a start time to the second.
      StringBuilder nameBuilder = new StringBuilder();
      nameBuilder.Append(path);
      nameBuilder.Append("\\");
      nameBuilder.Append("Log_");
      nameBuilder.Append(now.Year.ToString());
      nameBuilder.Append("-");
      nameBuilder.Append(now.Month.ToString().PadLeft(2, '0'));
      nameBuilder.Append("-");
      nameBuilder.Append(now.Day.ToString().PadLeft(2, '0'));
      nameBuilder.Append("_");
      nameBuilder.Append(now.Hour.ToString().PadLeft(2, '0'));
      nameBuilder.Append("h");
      nameBuilder.Append(now.Minute.ToString().PadLeft(2, '0'));
      nameBuilder.Append("m");
      nameBuilder.Append(now.Second.ToString().PadLeft(2, '0'));
      nameBuilder.Append("s");
      nameBuilder.Append(".log");
      string name = nameBuilder.ToString();

      // Only files whose last write is more than seven days before now are removed. For example, a
      // log last written at 12:00 on the 10th goes once a run starts after 12:00 on the 17th.
      if (Directory.Exists(path))
      {
        foreach (string logFile in Directory.GetFiles(path, "*.log"))
        {
          FileInfo info = new FileInfo(logFile);
          if (info.LastWriteTime < now.AddDays(-7))
          {
            // A log that cannot be deleted, for instance one still open, is skipped so startup
            // continues.
            try
            {
              File.Delete(logFile);
            }
            catch
            { }
          }
        }
      }

      // The old-log cleanup runs before the new log is created, so the new file is never among
      // those deleted.
      return new NetworkEventLog(name);
    }

    /// <summary>
    /// Make active or not this user control and its form.
    /// </summary>
    /// <param name="enable">
    /// If <c>true</c>, enable.
    /// If <c>false</c>, disable.
    /// </param>
    private void ControlFormEnable(bool enable)
    {
      // When hosted, the whole parent form is disabled, not just this control, so other controls
      // on that form cannot be used either.
      if (this.ParentForm == null)
        this.Enabled = enable;
      else
        this.ParentForm.Enabled = enable;
    }

    /// <summary>
    /// Event handling the click on the button to add a file to basket.
    /// </summary>
    /// <param name="sender">Les source de l'événement.</param>
    /// <param name="e">Event parameters.</param>
    private void buttonAddToBasket_Click(object sender, EventArgs e)
    {
      if (_openFileDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          AddToBasket(_openFileDialog.FileName);
        }
        catch (Exception ex)
        {
          MessageError(ex);
        }
      }
    }

    /// <summary>
    /// Event handling the click of the button to remove files from basket.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event parameters.</param>
    private void buttonRemoveFromBasket_Click(object sender, EventArgs e)
    {
      int basketId = RemoveFillId();

      // A negative id means no row is selected, and then no question is asked.
      if ((basketId >= 0) && MessageAsk("Supprimer le fichier du panier ?"))
      {
        try
        {
          RemoveFromBasket(basketId);
        }
        catch (Exception ex)
        {
          MessageError(ex);
        }
      }
    }

    /// <summary>
    /// Event handling the click of the button to clear basket.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event parameters.</param>
    private void buttonClearBasket_Click(object sender, EventArgs e)
    {
      // The confirmation is asked only when there is something to clear.
      if ((_basket.FilesCount > 0) && MessageAsk("Vider le panier ?"))
      {
        try
        {
          ClearBasket();
        }
        catch (Exception ex)
        {
          MessageError(ex);
        }
      }
    }

    /// <summary>
    /// Event handling the click of the button to generate basket.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event parameters.</param>
    private void buttonGenerateBasket_Click(object sender, EventArgs e)
    {
      if (_basket.FilesCount == 0)
      {
        MessageWarning("Le panier ne contient aucun fichier.");
        return;
      }

      FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
      folderBrowserDialog.Description = "Sélectionnez un dossier pour la génération du panier.\nAttention, le panier généré ne doit pas peser plus de Mo.";
      folderBrowserDialog.ShowNewFolderButton = true;

      if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
      {
        // The form is disabled during the export so the basket cannot be changed while it is
        // written.
        Cursor.Current = Cursors.AppStarting;
        ControlFormEnable(false);

        try
        {
          try
          {
            GenerateBasket(folderBrowserDialog.SelectedPath);
          }
          finally
          {
            // Runs even if generation fails, so the form is re-enabled before the outer handler
            // shows the error.
            ControlFormEnable(true);
            Cursor.Current = Cursors.Default;
          }
        }
        catch (Exception ex)
        {
          MessageError(ex);
        }
      }
      folderBrowserDialog.Dispose();
    }

    /// <summary>
    /// Event handling the click of the button to transmit the panier.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event parameters.</param>
    private void buttonTransmitBasket_Click(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.AppStarting;
        ControlFormEnable(false);

        try
        {
          _configurationInterface.ConfigurationFromScreen();
          // The credentials and URL are cleared before every transfer. Only the checked option
          // then sets a URL, and it stays empty when neither of the two options is checked.
          _basket.EpmsiLogin = "";
          _basket.EpmsiPassword = "";

          _configurationInterface.Configuration.EpmsiURL = "";
          if (_radioButtonADFS.Checked == true)
            _configurationInterface.Configuration.EpmsiURL = "https://demo2.portal.example/ePMSI/Formulaire_ADFS.aspx";
          else if (_radioButtonCP.Checked == true)
            _configurationInterface.Configuration.EpmsiURL = "https://demo.portal.example/ePMSI/Formulaire.aspx";

          ClientTransmitter.TransmitBasket(_basket, _configurationInterface.Configuration);
        }
        finally
        {
          ControlFormEnable(true);
          Cursor.Current = Cursors.Default;

          // Focus returns here after the progression window, so the panel is in front once the
          // transfer ends.
          this.Focus();
          this.BringToFront();
        }
      }
      catch (Exception ex)
      {
        MessageError(ex);
      }
    }

    /// <summary>
    /// Event handling the progression of the basket to transmission displays
    /// progression.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event parameters.</param>
    private void Client_Progression(object sender, BasketProgressionEventArgs e)
    {
      if (_progressionForm != null)
      {
        // The labels are padded to a fixed width, so messages line up in the progression window.
        _progressionForm.ShowMessage(e.MessageType,
          ((e.MessageType == BasketProgressionType.Error) ? "(Erreur)     " :
          ((e.MessageType == BasketProgressionType.Warning) ? "(Attention)  " : "")) + e.Message, e.Description);
      }
    }

    /// <summary>
    /// Used on changing the control of the parent to save the configuration
    /// and close the connection to the server.
    /// </summary>
    /// <param name="e">Parameters d'événement.</param>
    protected override void OnParentChanged(EventArgs e)
    {
      // The handlers are removed from the previous form before new ones are attached. Without
      // this, each change of parent would leave the control listening to forms it no longer
      // belongs to, and save on their close.
      if (_form != null)
      {
        _form.FormClosed -= _formClosedEventHandler;
        _form.FormClosing -= _formClosingEventHandler;
      }

      // The base call must come first so that ParentForm reflects the new parent.
      base.OnParentChanged(e);
      _form = this.ParentForm;

      if (_form != null)
      {
        _formClosedEventHandler = new FormClosedEventHandler(_form_FormClosed);
        _form.FormClosed += _formClosedEventHandler;

        _formClosingEventHandler = new FormClosingEventHandler(_form_FormClosing);
        _form.FormClosing += _formClosingEventHandler;
      }
    }

    /// <summary>
    /// Handling events with closing FormClosed form record the configuration.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event parameters.</param>
    private void _form_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Disconnect runs before the save and outside the try. A failure while saving the
      // configuration or flushing the log is swallowed so it cannot interrupt closing the form.
      _basket.Disconnect();

      try
      {
        _configurationInterface.ConfigurationFromScreen();
        _configurationInterface.ConfigurationToFile();

        _basket.EventLog.Flush();
      }
      catch
      {
        return;
      }
    }

    /// <summary>
    /// Handling events with closing FormClosing form.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event parameters.</param>
    private void _form_FormClosing(object sender, FormClosingEventArgs e)
    {
    }

    /// <summary>
    /// The dataset containing basket information.
    /// </summary>
    private DataSet DataSet
    {
      set
      {
        // The columns are built only on the first assignment. Automatic generation is turned off
        // afterwards, so only these four columns appear whatever the dataset holds.
        if (_dataGridViewBasket.Columns.Count == 0)
        {
          DataGridViewTextBoxColumn dataGridViewColumnNameBasket = new DataGridViewTextBoxColumn();
          dataGridViewColumnNameBasket.DataPropertyName = "Fichier";
          dataGridViewColumnNameBasket.HeaderText = "NAME";
          dataGridViewColumnNameBasket.ReadOnly = true;
          dataGridViewColumnNameBasket.Width = 150;
          _dataGridViewBasket.Columns.Add(dataGridViewColumnNameBasket);

          DataGridViewTextBoxColumn dataGridViewColumnTypeBasket = new DataGridViewTextBoxColumn();
          dataGridViewColumnTypeBasket.DataPropertyName = "TYPE";
          dataGridViewColumnTypeBasket.HeaderText = "TYPE";
          dataGridViewColumnTypeBasket.ReadOnly = true;
          dataGridViewColumnTypeBasket.Width = 100;
          _dataGridViewBasket.Columns.Add(dataGridViewColumnTypeBasket);

          DataGridViewTextBoxColumn dataGridViewColumnSizeBasket = new DataGridViewTextBoxColumn();
          dataGridViewColumnSizeBasket.DataPropertyName = "SIZE";
          dataGridViewColumnSizeBasket.HeaderText = "TAILLE";
          dataGridViewColumnSizeBasket.ReadOnly = true;
          dataGridViewColumnSizeBasket.Width = 100;
          _dataGridViewBasket.Columns.Add(dataGridViewColumnSizeBasket);

          DataGridViewTextBoxColumn dataGridViewColumnDateBasket = new DataGridViewTextBoxColumn();
          dataGridViewColumnDateBasket.DataPropertyName = "DATE";
          dataGridViewColumnDateBasket.HeaderText = "DATE";
          dataGridViewColumnDateBasket.ReadOnly = true;
          dataGridViewColumnDateBasket.Width = 280;
          _dataGridViewBasket.Columns.Add(dataGridViewColumnDateBasket);

          _dataGridViewBasket.AutoGenerateColumns = false;
        }

        _dataGridViewBasket.DataSource = value;
        // The value must hold at least one table; the grid always binds to the first one.
        _dataGridViewBasket.DataMember = value.Tables[0].TableName;
      }
      get
      {
        return _dataGridViewBasket.DataSource as DataSet;
      }
    }

    /// <summary>
    /// Récupère l'identifiant du fichier sélectionné.
    /// </summary>
    /// <returns>L'identifiant du fichier sélectionné.
    /// -1, s'il n'y a pas de fichier sélectionné.</returns>
    private int RemoveFillId()
    {
      DataSet dataSet = DataSet;

      if (dataSet == null)
        return -1;

      DataTable dataTable = dataSet.Tables[0];

      if (dataTable == null)
        return -1;

      if (_dataGridViewBasket.CurrentRow == null)
        return -1;

      // Any row outside the table's range counts as no selection.
      if ((_dataGridViewBasket.CurrentRow.Index < 0) || (_dataGridViewBasket.CurrentRow.Index >= dataTable.Rows.Count))
        return -1;

      // The ID column is read, as text parsed to an integer, from the table row the grid row shows,
      // which is not the one at the same index once the grid is sorted.
      return int.Parse(((DataRowView)_dataGridViewBasket.CurrentRow.DataBoundItem)["ID"].ToString());
    }

    /// <summary>
    /// Add a file to the basket.
    /// </summary>
    /// <param name="filePath">File to add.</param>
    public void AddToBasket(string filePath)
    {
      _basket.AddFile(filePath);
      _changed = true;
      DataSet = _basket.ToDataset();
    }

    /// <summary>
    /// Remove the file associated with the id of the basket.
    /// </summary>
    /// <param name="fileId">
    /// Identifier of the file to be removed from the basket.
    /// </param>
    public void RemoveFromBasket(int fileId)
    {
      _basket.RemoveFile(_basket.FindFileById(fileId));
      // After a removal the basket counts as changed only while it still holds files.
      _changed = (_basket.FilesCount > 0);
      DataSet = _basket.ToDataset();
    }

    /// <summary>
    /// Clear the contents of the basket.
    /// </summary>
    public void ClearBasket()
    {
      _basket.Clear();
      // An emptied basket has nothing left to record.
      _changed = false;
      DataSet = _basket.ToDataset();
    }

    /// <summary>
    /// Transmit the contents of the basket to the ePMSI server.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the basket contents were sent to servr EPMSI.
    /// <c>false</c> if the transfer was canceled.
    /// </returns>
    public bool TransmitBasket()
    {
      // An empty basket is refused with an exception rather than opening a connection for nothing.
      if (_basket.FilesCount == 0)
        throw new BasketException("Le panier ne contient aucun fichier.");

      // The screen values are read into the configuration before connecting, so the connection
      // uses what is currently typed.
      _configurationInterface.ConfigurationFromScreen(true);

      bool transmit = false;
      Exception exception = null;

      try
      {
        // DirectConnect selects the URL-based connection with proxy settings; otherwise the basket
        // connects to the configured server address and port.
        if (_configurationInterface.Configuration.DirectConnect)
          _basket.Connect(_configurationInterface.Configuration.EpmsiURL,
            _configurationInterface.Configuration.EpmsiUser, _configurationInterface.Configuration.EpmsiPassword,
            _configurationInterface.Configuration.UseProxy, _configurationInterface.Configuration.ProxyHost,
            _configurationInterface.Configuration.ProxyPort, _configurationInterface.Configuration.UseProxyAutentification,
            _configurationInterface.Configuration.ProxyUser, _configurationInterface.Configuration.ProxyPassword);
        else
          _basket.Connect(_configurationInterface.Configuration.EpopServerIP,
            _configurationInterface.Configuration.EpopServerPort, _configurationInterface.Configuration.EpmsiUser,
            _configurationInterface.Configuration.EpmsiPassword, _configurationInterface.Configuration.EncryptTransmission);

        // Transmit the basket from another thread.
        // This allows UI event processing.

        System.Threading.Thread thread = new System.Threading.Thread(
            delegate()
            {
              try
              {
                transmit = _basket.TransmitPanier();
              }
              catch (Exception ex)
              {
                // The failure is kept here rather than thrown, because an exception on the worker
                // thread would not reach the UI caller; it is rethrown after the connection has
                // been closed.
                transmit = false;
                exception = ex;
              }
            });
        thread.Name = "Thread transmission basket ePMSI";
        thread.Priority = System.Threading.ThreadPriority.AboveNormal;
        // As a background thread it does not keep the process alive if the application exits
        // during a transfer.
        thread.IsBackground = true;
        thread.Start();

        // Polls until the worker thread ends. DoEvents keeps the window painting and lets the
        // progression form's cancel flag change. Cancel is only passed on to the basket, so the
        // loop still waits for the transfer to stop by itself.
        while (thread.IsAlive)
        {
          System.Windows.Forms.Application.DoEvents();

          if ((this._progressionForm != null) && (this._progressionForm.CancelNeeded))
          {
            if (!_basket.CancelNeeded)
              _basket.CancelNeeded = true;
          }
        }
      }
      finally
      {
        // Runs whether Connect, the transfer or the wait loop failed, so the connection is always
        // released; the changed flag is reset even after a failed transfer.
        _basket.Disconnect();
        _changed = false;
      }

      // Rethrown only after the finally block, so the caller sees the worker's error with the
      // connection already closed.
      if (exception != null)
        throw exception;

      return transmit;
    }

    /// <summary>
    /// Generate zip file contents basket.
    /// </summary>
    /// <param name="basketPath">Zip file path.</param>
    /// <returns>
    /// <c>true</c> if the basket was generated.
    /// <c>false</c> if an error occurred during generation.
    /// </returns>
    /// <remarks>
    /// The basket zip file has been created.
    /// </remarks>
    public bool GenerateBasket(string basketPath)
    {
      if (_basket.FilesCount == 0)
        throw new BasketException("Le panier ne contient aucun fichier.");

      _basket.Export(basketPath);
      // The exported folder is opened in the shell so the user sees the result.
      System.Diagnostics.Process.Start(basketPath);
      this._changed = false;

      return true;
    }

    /// <summary>
    /// Displays a message interface.
    /// </summary>
    /// <param name="message">Message text.</param>
    public void MessageInfo(string message)
    {
      MessageAffiche.MessageInfo(FormTitle, message);
    }

    /// <summary>
    /// Displays a warning message to the interface.
    /// </summary>
    /// <param name="message">Message text.</param>
    public void MessageWarning(string message)
    {
      MessageAffiche.MessageWarning(FormTitle, message);
    }

    /// <summary>
    /// Displays an error message to the interface.
    /// </summary>
    /// <param name="message">Message text.</param>
    public void MessageError(string message)
    {
      MessageAffiche.MessageError(FormTitle, message);
    }

    /// <summary>
    /// Displays an error message to the interface.
    /// </summary>
    /// <param name="ex">L'exception dont on reprend le message.</param>
    public void MessageError(Exception ex)
    {
      MessageAffiche.MessageError(FormTitle, ex.Message);
    }

    /// <summary>
    /// Posée a message interface.
    /// </summary>
    /// <param name="message">Message text.</param>
    /// <returns>
    /// <c>true</c> if the answer is yes.
    /// <c>false</c> if the answer is no.
    /// </returns>
    public bool MessageAsk(string message)
    {
      return MessageAffiche.MessageAsk(FormTitle, message);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Composant Designer générés.

    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
      EPOPClientConfiguration epopClientConfiguration1 = new EPOPClientConfiguration();
      _buttonClearBasket = new System.Windows.Forms.Button();
      _buttonGenerateBasket = new System.Windows.Forms.Button();
      _buttonRemoveFromBasket = new System.Windows.Forms.Button();
      _groupBoxBasket = new System.Windows.Forms.GroupBox();
      _buttonTransmitBasket = new System.Windows.Forms.Button();
      _dataGridViewBasket = new System.Windows.Forms.DataGridView();
      _buttonAddToBasket = new System.Windows.Forms.Button();
      _groupBoxConfig = new System.Windows.Forms.GroupBox();
      _configurationInterface = new Quatevia.ePMSI.UI.ConfigurationInterface();
      _groupBoxEpop = new System.Windows.Forms.GroupBox();
      _radioButtonADFS = new System.Windows.Forms.RadioButton();
      _radioButtonCP = new System.Windows.Forms.RadioButton();
      _radioButtonActiveDirectory = new System.Windows.Forms.RadioButton();
      _groupBoxBasket.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(_dataGridViewBasket)).BeginInit();
      _groupBoxConfig.SuspendLayout();
      _groupBoxEpop.SuspendLayout();
      this.SuspendLayout();
      // 
      // _buttonClearBasket
      // 
      _buttonClearBasket.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _buttonClearBasket.Location = new System.Drawing.Point(667, 87);
      _buttonClearBasket.Name = "_buttonClearBasket";
      _buttonClearBasket.Size = new System.Drawing.Size(75, 23);
      _buttonClearBasket.TabIndex = 4;
      _buttonClearBasket.Text = "Vider";
      _buttonClearBasket.UseVisualStyleBackColor = true;
      _buttonClearBasket.Click += new System.EventHandler(buttonClearBasket_Click);
      // 
      // _buttonGenerateBasket
      // 
      _buttonGenerateBasket.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _buttonGenerateBasket.Location = new System.Drawing.Point(420, 152);
      _buttonGenerateBasket.Name = "_buttonGenerateBasket";
      _buttonGenerateBasket.Size = new System.Drawing.Size(132, 39);
      _buttonGenerateBasket.TabIndex = 5;
      _buttonGenerateBasket.Text = "Générer le panier";
      _buttonGenerateBasket.UseVisualStyleBackColor = true;
      _buttonGenerateBasket.Click += new System.EventHandler(buttonGenerateBasket_Click);
      // 
      // _buttonRemoveFromBasket
      // 
      _buttonRemoveFromBasket.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _buttonRemoveFromBasket.Location = new System.Drawing.Point(667, 58);
      _buttonRemoveFromBasket.Name = "_buttonRemoveFromBasket";
      _buttonRemoveFromBasket.Size = new System.Drawing.Size(75, 23);
      _buttonRemoveFromBasket.TabIndex = 3;
      _buttonRemoveFromBasket.Text = "Supprimer du panier";
      _buttonRemoveFromBasket.UseVisualStyleBackColor = true;
      _buttonRemoveFromBasket.Click += new System.EventHandler(buttonRemoveFromBasket_Click);
      // 
      // _groupBoxBasket
      // 
      _groupBoxBasket.BackColor = System.Drawing.Color.Transparent;
      _groupBoxBasket.Controls.Add(_buttonTransmitBasket);
      _groupBoxBasket.Controls.Add(_dataGridViewBasket);
      _groupBoxBasket.Controls.Add(_buttonGenerateBasket);
      _groupBoxBasket.Controls.Add(_buttonClearBasket);
      _groupBoxBasket.Controls.Add(_buttonRemoveFromBasket);
      _groupBoxBasket.Controls.Add(_buttonAddToBasket);
      _groupBoxBasket.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      _groupBoxBasket.Location = new System.Drawing.Point(6, 16);
      _groupBoxBasket.Name = "_groupBoxBasket";
      _groupBoxBasket.Size = new System.Drawing.Size(748, 206);
      _groupBoxBasket.TabIndex = 0;
      _groupBoxBasket.TabStop = false;
      _groupBoxBasket.Text = "Panier";
      // 
      // _buttonTransmitBasket
      // 
      _buttonTransmitBasket.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _buttonTransmitBasket.Location = new System.Drawing.Point(240, 152);
      _buttonTransmitBasket.Name = "_buttonTransmitBasket";
      _buttonTransmitBasket.Size = new System.Drawing.Size(143, 39);
      _buttonTransmitBasket.TabIndex = 6;
      _buttonTransmitBasket.Text = "Transférer";
      _buttonTransmitBasket.UseVisualStyleBackColor = true;
      _buttonTransmitBasket.Click += new System.EventHandler(buttonTransmitBasket_Click);
      // 
      // _dataGridViewBasket
      // 
      _dataGridViewBasket.AllowUserToAddRows = false;
      _dataGridViewBasket.AllowUserToDeleteRows = false;
      _dataGridViewBasket.AllowUserToOrderColumns = true;
      _dataGridViewBasket.AllowUserToResizeRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
      _dataGridViewBasket.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      _dataGridViewBasket.BackgroundColor = System.Drawing.SystemColors.Window;
      _dataGridViewBasket.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      _dataGridViewBasket.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      _dataGridViewBasket.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
      _dataGridViewBasket.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      _dataGridViewBasket.DefaultCellStyle = dataGridViewCellStyle3;
      _dataGridViewBasket.GridColor = System.Drawing.Color.Gainsboro;
      _dataGridViewBasket.Location = new System.Drawing.Point(6, 19);
      _dataGridViewBasket.MultiSelect = false;
      _dataGridViewBasket.Name = "_dataGridViewBasket";
      _dataGridViewBasket.ReadOnly = true;
      _dataGridViewBasket.RowHeadersVisible = false;
      _dataGridViewBasket.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
      _dataGridViewBasket.RowTemplate.Height = 18;
      _dataGridViewBasket.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      _dataGridViewBasket.Size = new System.Drawing.Size(654, 127);
      _dataGridViewBasket.TabIndex = 1;
      // 
      // _buttonAddToBasket
      // 
      _buttonAddToBasket.AccessibleDescription = "";
      _buttonAddToBasket.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _buttonAddToBasket.Location = new System.Drawing.Point(667, 29);
      _buttonAddToBasket.Name = "_buttonAddToBasket";
      _buttonAddToBasket.Size = new System.Drawing.Size(75, 23);
      _buttonAddToBasket.TabIndex = 2;
      _buttonAddToBasket.Text = "Ajouter";
      _buttonAddToBasket.UseVisualStyleBackColor = true;
      _buttonAddToBasket.Click += new System.EventHandler(buttonAddToBasket_Click);
      // 
      // _groupBoxConfig
      // 
      _groupBoxConfig.BackColor = System.Drawing.Color.Transparent;
      _groupBoxConfig.Controls.Add(_groupBoxEpop);
      _groupBoxConfig.Controls.Add(_configurationInterface);
      _groupBoxConfig.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      _groupBoxConfig.Location = new System.Drawing.Point(6, 233);
      _groupBoxConfig.Name = "_groupBoxConfig";
      _groupBoxConfig.Size = new System.Drawing.Size(746, 257);
      _groupBoxConfig.TabIndex = 2;
      _groupBoxConfig.TabStop = false;
      _groupBoxConfig.Text = "Configuration";
      // 
      // _configurationInterface
      // 
      _configurationInterface.BackColor = System.Drawing.Color.Transparent;
      epopClientConfiguration1.DirectConnect = false;
      epopClientConfiguration1.EncryptTransmission = false;
      epopClientConfiguration1.EpmsiPassword = "<password>";
      epopClientConfiguration1.EpmsiURL = "";
      epopClientConfiguration1.EpmsiUser = "config";
      epopClientConfiguration1.EpopServerIP = "epop.server.example";
      epopClientConfiguration1.EpopServerPort = 3358;
      epopClientConfiguration1.FileName = "SMSI_Interface.Config.xml";
      epopClientConfiguration1.ProxyHost = "";
      epopClientConfiguration1.ProxyPassword = "";
      epopClientConfiguration1.ProxyPort = 0;
      epopClientConfiguration1.ProxyUser = "";
      epopClientConfiguration1.TempPath = "";
      epopClientConfiguration1.UseProxy = false;
      epopClientConfiguration1.UseProxyAutentification = false;
      _configurationInterface.Configuration = epopClientConfiguration1;
      _configurationInterface.Location = new System.Drawing.Point(8, 16);
      _configurationInterface.Name = "_configurationInterface";
      _configurationInterface.Size = new System.Drawing.Size(419, 231);
      _configurationInterface.TabIndex = 2;
      // 
      // _groupBoxEpop
      // 
      _groupBoxEpop.Controls.Add(_radioButtonADFS);
      _groupBoxEpop.Controls.Add(_radioButtonCP);
      _groupBoxEpop.Controls.Add(_radioButtonActiveDirectory);
      _groupBoxEpop.Font = new System.Drawing.Font("Tahoma", 8.25F);
      _groupBoxEpop.Location = new System.Drawing.Point(488, 47);
      _groupBoxEpop.Name = "_groupBoxEpop";
      _groupBoxEpop.Size = new System.Drawing.Size(204, 95);
      _groupBoxEpop.TabIndex = 13;
      _groupBoxEpop.TabStop = false;
      _groupBoxEpop.Text = "Choix AD";
      _groupBoxEpop.Visible = false;
      // 
      // _radioButtonADFS
      // 
      _radioButtonADFS.AutoSize = true;
      _radioButtonADFS.Font = new System.Drawing.Font("Tahoma", 8.25F);
      _radioButtonADFS.Location = new System.Drawing.Point(21, 66);
      _radioButtonADFS.Name = "_radioButtonADFS";
      _radioButtonADFS.Size = new System.Drawing.Size(60, 17);
      _radioButtonADFS.TabIndex = 2;
      _radioButtonADFS.TabStop = true;
      _radioButtonADFS.Text = "ADFS";
      _radioButtonADFS.UseVisualStyleBackColor = true;
      // 
      // _radioButtonCP
      // 
      _radioButtonCP.AutoSize = true;
      _radioButtonCP.Font = new System.Drawing.Font("Tahoma", 8.25F);
      _radioButtonCP.Location = new System.Drawing.Point(21, 43);
      _radioButtonCP.Name = "_radioButtonCP";
      _radioButtonCP.Size = new System.Drawing.Size(56, 17);
      _radioButtonCP.TabIndex = 1;
      _radioButtonCP.TabStop = true;
      _radioButtonCP.Text = "CP/CPE";
      _radioButtonCP.UseVisualStyleBackColor = true;
      // 
      // _radioButtonActiveDirectory
      // 
      _radioButtonActiveDirectory.AutoSize = true;
      _radioButtonActiveDirectory.Font = new System.Drawing.Font("Tahoma", 8.25F);
      _radioButtonActiveDirectory.Location = new System.Drawing.Point(21, 20);
      _radioButtonActiveDirectory.Name = "_radioButtonActiveDirectory";
      _radioButtonActiveDirectory.Size = new System.Drawing.Size(56, 17);
      _radioButtonActiveDirectory.TabIndex = 0;
      _radioButtonActiveDirectory.TabStop = true;
      _radioButtonActiveDirectory.Text = "AD Avertélème";
      _radioButtonActiveDirectory.UseVisualStyleBackColor = true;
      // 
      // ClientInterface
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(_groupBoxConfig);
      this.Controls.Add(_groupBoxBasket);
      this.Name = "ClientInterface";
      this.Size = new System.Drawing.Size(764, 493);
      this.Load += new System.EventHandler(this.ClientInterface_Load);
      _groupBoxBasket.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(_dataGridViewBasket)).EndInit();
      _groupBoxConfig.ResumeLayout(false);
      _groupBoxEpop.ResumeLayout(false);
      _groupBoxEpop.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    private GroupBox _groupBoxEpop;
    private RadioButton _radioButtonADFS;
    private RadioButton _radioButtonCP;
    private RadioButton _radioButtonActiveDirectory;
  }
}
