/*
 * Hosts the administration window of a network server. Settings are read from Server.xml under the
 * user's application-data folder into the controls, and they are validated and copied back into
 * xmlConfig when the server starts, when a test is run and when the form closes. Start creates a
 * NetworkServerDispatcher that may instantiate BasketTransmitter for clients, and stop closes it.
 * timerProgression polls the shared NetworkEventLog one entry per tick, updating the connections
 * list, balloon tips and the filtered event grid. Minimizing the window switches it to a
 * notification-area icon.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.Data;

using Microsoft.Win32;

using Quatevia.ePMSI;
using Quatevia.ePMSI.UI;
using Quatevia.ePMSI.Network;

namespace Quatevia.ePMSI.UI
{
	public class ServerInterfaceForm: System.Windows.Forms.Form
	{
		#region Private members
		/// <summary>
		/// Null while stopped. StartListening builds a fresh one each time and StopListening closes
		/// and drops it, so Listening and the context-menu handlers test it for null.
		/// </summary>
		private NetworkServerDispatcher m_Dispatcher;
		/// <summary>
		/// Current event log. It is handed to the dispatcher's listener, and the timer walks its
		/// Events list by index through m_LogEventNumber.
		/// </summary>
		private NetworkEventLog			m_EventLog;
		private String				m_LogDirectoryPath;
		private EPOPServerConfiguration xmlConfig;
		/// <summary>
		/// Set while HandleLogIncomingEvent changes the connections list, so the selection-change
		/// handler skips its own RefreshLog during that work.
		/// </summary>
		private bool m_refreshingLog = false;
		/// <summary>
		/// Concatenated text of the client items selected at the last RefreshLog. It is compared
		/// with the current selection to decide whether the grid must be rebound.
		/// </summary>
		private String logKey;
		/// <summary>
		/// Latches after the form first becomes visible, so the instance check and the run-at-start
		/// logic in OnVisibleChanged happen once.
		/// </summary>
		private bool isVisible = false;
		private String formCaption;
		/// <summary>
		/// Index of the next entry in m_EventLog.Events that the timer will hand to
		/// HandleLogIncomingEvent. CreateLog resets it to 0.
		/// </summary>
		private int m_LogEventNumber;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button bouton_Exit;
		private System.Windows.Forms.GroupBox grpConfiguration;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Panel pnlProxy;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtHostName;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label lblProxyTitle;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Panel pnlPort;
		private System.Windows.Forms.Label lblClientsTitle;
		private System.Windows.Forms.CheckBox chkUseProxy;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox chkUseProxyAuthentification;
		private System.Windows.Forms.Button btnClientsRemove;
		private System.Windows.Forms.Button btnClientsAdd;
		private System.Windows.Forms.ListBox lstClients;
		private System.Windows.Forms.RadioButton optAllowClients;
		private System.Windows.Forms.RadioButton optAllowAll;
		private System.Windows.Forms.Panel pnlIPAddress;
		private System.Windows.Forms.Label lblServerTitle;
		private System.Windows.Forms.GroupBox grpActivity;
		private System.Windows.Forms.TextBox txtPortNumber;
		private System.Windows.Forms.Label lblPortNumber;
		private System.Windows.Forms.CheckBox chkRunAtStart;
		private System.Windows.Forms.Label lblConnectionsTitle;
		private System.Windows.Forms.Label lblEventsTitle;
		private System.Windows.Forms.Button btnDefaultPort;
		private System.Windows.Forms.DataGridView DLG_Liste;
		private System.Windows.Forms.Timer timerProgression;
		private System.Windows.Forms.ContextMenuStrip cmsListViewClients;
		private System.Windows.Forms.ToolStripMenuItem stripCloseConnection;
		private System.Windows.Forms.ListView lvwGroupClients;
		private System.Windows.Forms.ColumnHeader colClient;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenuStrip cmsNotifyIcon;
		private System.Windows.Forms.ToolStripMenuItem stripShow;
		private System.Windows.Forms.ToolStripMenuItem stripQuit;
		private Chase toolStripStatusLabel;
		private System.Windows.Forms.ComboBox cbbIpAddress;
		private System.Windows.Forms.Label lblIpAddress;
		private System.Windows.Forms.CheckBox chkStartWithWindows;
		private System.Windows.Forms.Button btnCopyProxy;
		private System.Windows.Forms.Button btnMailLog;
		private System.Windows.Forms.CheckBox chkFeed;
		/// <summary>
		/// One-shot timer that removes a balloon tip after its timeout by toggling the icon's
		/// visibility.
		/// </summary>
		private System.Windows.Forms.Timer timerRinngToolTip;

		#endregion

		#region Constructeur
		
		/// <summary>
		/// Order matters here. The address list is filled before DisplayConfiguration so the saved
		/// address can be selected. m_LogDirectoryPath is set before ComputeLogFilesKey because the
		/// log file path starts with it. A missing or unreadable Server.xml is ignored, and the
		/// configuration object is displayed as it stands.
		/// </summary>
		public ServerInterfaceForm()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			m_LogDirectoryPath = String.Empty;
			logKey = String.Empty;
			formCaption = String.Empty;

			if (!DesignMode)
			{
				this.formCaption = this.Text;
				string strAppData = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quatevia.ePMSI.Serveur";
				// Offers each address of the local host name, plus loopback, as choices for the
				// listening address.
				foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
					cbbIpAddress.Items.Add(address.ToString());
				this.cbbIpAddress.Items.Add("127.0.0.1");

				this.xmlConfig = new EPOPServerConfiguration(strAppData + @"\Server.xml");
				try
				{
					LoadConfiguration();
				}
				catch { }

				this.DisplayConfiguration();

				m_LogDirectoryPath = strAppData + @"\Log";
				String strTime = ComputeLogFilesKey();
				CreateLog(strTime);
				// Deletes log files whose last write is more than seven days old. The pattern
				// matches the names ComputeLogFilesKey builds. A file that cannot be deleted is
				// left in place.
				if (Directory.Exists(m_LogDirectoryPath))
					foreach (string fileName in Directory.GetFiles(m_LogDirectoryPath, @"EventLog__????_??_??_??_??_??.ace"))
					{
						FileInfo fi = new FileInfo(fileName);
						if (fi.LastWriteTime < DateTime.Now.AddDays(-7))
						{
							try { File.Delete(fileName); }
							catch { }
						}
					}

				this.toolStripStatusLabel.DrawSquares = true;
				
				// Below 16 bits per pixel the background image is dropped.
				if (Screen.FromControl(this).BitsPerPixel < 16)
				{
					this.BackgroundImage = null;
				}
			}
		}

		/// <summary>
		/// Builds the full path of a new log file from the log directory and the current local
		/// time. Each part after the year is zero-padded to two digits, so a minute of 5 becomes
		/// 05. The two underscore appends after EventLog produce the double underscore that the
		/// purge pattern in the constructor expects.
		/// </summary>
		private String ComputeLogFilesKey()
		{
			DateTime dt = DateTime.Now;
			StringBuilder time = new StringBuilder();
			time.Append(m_LogDirectoryPath);
			time.Append(@"\EventLog_");
			time.Append("_");
			time.Append(dt.Year.ToString());
			time.Append("_");
			time.Append(dt.Month.ToString().PadLeft(2, '0'));
			time.Append("_");
			time.Append(dt.Day.ToString().PadLeft(2, '0'));
			time.Append("_");
			time.Append(dt.Hour.ToString().PadLeft(2, '0'));
			time.Append("_");
			time.Append(dt.Minute.ToString().PadLeft(2, '0'));
			time.Append("_");
			time.Append(dt.Second.ToString().PadLeft(2, '0'));
			time.Append(".ace");
			return (time.ToString());
		}
		/// <summary>
		/// Replaces the event log and reattaches the listener to it if a dispatcher exists. The
		/// cursor restarts at 0 because the timer now indexes into the new list.
		/// </summary>
		private void CreateLog(string key)
		{
			m_EventLog = new NetworkEventLog(key);
			if (this.m_Dispatcher != null)
				m_Dispatcher.Listener.EventLog = m_EventLog;
			m_LogEventNumber = 0;
		}
		/// <summary>
		/// Copies xmlConfig into the controls. A saved address that is not among the listed ones
		/// falls back to the first entry, and a port of 0 shows as an empty box. Allowed clients
		/// are appended to whatever lstClients already holds.
		/// </summary>
		private void DisplayConfiguration()
		{
			chkRunAtStart.Checked = xmlConfig.RunAtStart;
			chkFeed.Checked = xmlConfig.SilentTray;
			int IpAddressIndex = cbbIpAddress.Items.IndexOf(xmlConfig.UsedIPAddress);
			if (IpAddressIndex >= 0)
				cbbIpAddress.SelectedIndex = IpAddressIndex;
			else if (cbbIpAddress.Items.Count > 0)
				cbbIpAddress.SelectedIndex = 0;
			this.txtPortNumber.Text = (xmlConfig.UsedPort == 0) ? string.Empty : xmlConfig.UsedPort.ToString();
			this.chkUseProxy.Checked = xmlConfig.UseProxy;
			this.txtHostName.Text = xmlConfig.ProxyHost;
			this.txtPort.Text = (xmlConfig.ProxyPort == 0) ? string.Empty : xmlConfig.ProxyPort.ToString();
			this.chkUseProxyAuthentification.Checked = xmlConfig.UseProxyAutentification;
			this.txtUserName.Text = xmlConfig.ProxyUser;
			this.txtPassword.Text = xmlConfig.ProxyPassword;
			this.optAllowAll.Checked = xmlConfig.AllowAllClients;
			this.optAllowClients.Checked = ! xmlConfig.AllowAllClients;
			foreach (String allowedClient in xmlConfig.AllowedClients)
				lstClients.Items.Add(allowedClient);
			// An empty Run value reads as unchecked. Setting the box fires
			// chkStartWithWindows_CheckedChanged, which finds the registry already matching and
			// writes nothing.
			this.chkStartWithWindows.Checked = !(Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", @"QUATEVIA.ePMSI.Server", String.Empty).ToString().Equals(String.Empty));
			EnableControls();
		}
		/// <summary>
		/// Validates before copying anything, so rejected input leaves xmlConfig unchanged. The
		/// exception carries the offending control for btnStart_Click to focus. maxNumber is 2^16 =
		/// 65536, so ports 1 to 65535 pass: '0' or '70000' are refused and '8080' is accepted. The
		/// proxy port is checked only when the proxy is used.
		/// </summary>
		private void CaptureConfiguration()
		{
			int number = 0;
			int maxNumber = (int) Math.Pow(2, 16);
			if (!int.TryParse(txtPortNumber.Text, out number) || (number <= 0) || (number >= maxNumber))
				throw new InputControlException(@"Renseignez un numéro de port entre 0 et " + maxNumber.ToString(), this.txtPortNumber);
			if (this.chkUseProxy.Checked)
			{
				if (this.txtHostName.Text.Trim().Equals(String.Empty))
					throw new InputControlException(@"Renseigner le nom de serveur du proxy.", this.txtHostName);
				if (!int.TryParse(txtPort.Text, out number) || (number <= 0) || (number >= maxNumber))
					throw new InputControlException(@"Renseignez un numéro de port du proxy entre 0 et " + maxNumber.ToString(), this.txtPort);
			}
			xmlConfig.RunAtStart = chkRunAtStart.Checked;
			xmlConfig.SilentTray = chkFeed.Checked;
			xmlConfig.UsedIPAddress = cbbIpAddress.Text;
			// Cannot fail, since TryParse already accepted the same text.
			xmlConfig.UsedPort = int.Parse(txtPortNumber.Text);
			xmlConfig.UseProxy = this.chkUseProxy.Checked;
			xmlConfig.ProxyHost = this.txtHostName.Text;
			// Without a proxy the port is stored as 0, while the host and credentials are still
			// copied as typed.
			xmlConfig.ProxyPort = this.chkUseProxy.Checked ? int.Parse(this.txtPort.Text) : 0;
			xmlConfig.UseProxyAutentification = this.chkUseProxyAuthentification.Checked;
			xmlConfig.ProxyUser = this.txtUserName.Text;
			xmlConfig.ProxyPassword = this.txtPassword.Text;
			xmlConfig.AllowAllClients = optAllowAll.Checked;
			xmlConfig.AllowedClients.Clear();
			foreach (object item in lstClients.Items)
				xmlConfig.AllowedClients.Add(item.ToString());
			// Records whether icon mode is active. OnVisibleChanged reads this at the next launch
			// to decide whether to start minimized.
			xmlConfig.RunAsTrayIcon = notifyIcon.Visible;
		}		
		private void LoadConfiguration()
		{
			this.xmlConfig.LoadFromFile();
		}
		private void SaveConfiguration()
		{
			this.xmlConfig.SaveToFile();
		}
		/// <summary>
		/// Derives every enabled state from the current choices. The proxy fields follow
		/// chkUseProxy, the credentials need both proxy and authentication, and the client list
		/// follows optAllowClients. All three settings panels lock while listening. It also sets
		/// the start button label, the status strip visibility and the window title, which shows
		/// the xmlConfig address and port.
		/// </summary>
		private void EnableControls()
		{
			bool bProxyEnabled = this.chkUseProxy.Checked;
			this.label9.Enabled = bProxyEnabled;
			this.txtHostName.Enabled = bProxyEnabled;
			this.label11.Enabled = bProxyEnabled;
			this.txtPort.Enabled = bProxyEnabled;
			this.chkUseProxyAuthentification.Enabled = bProxyEnabled;
			bool bProxyAuthEnabled = bProxyEnabled && this.chkUseProxyAuthentification.Checked;
			this.label6.Enabled = bProxyAuthEnabled;
			this.txtUserName.Enabled = bProxyAuthEnabled;
			this.label7.Enabled = bProxyAuthEnabled;
			this.txtPassword.Enabled = bProxyAuthEnabled;
			bool bOptAllowClientsChecked = this.optAllowClients.Checked;
			lstClients.Enabled = bOptAllowClientsChecked;
			btnClientsRemove.Enabled = bOptAllowClientsChecked;
			btnClientsAdd.Enabled = bOptAllowClientsChecked;
			// True when not listening, despite its name.
			bool bListening = !this.Listening;
			pnlIPAddress.Enabled = bListening;
			pnlPort.Enabled = bListening;
			pnlProxy.Enabled = bListening;
			this.btnStart.Text = this.Listening ? "A&rrêter" : "&Démarrer";
			this.toolStripStatusLabel.Visible = Listening;
			this.Text = formCaption + @" - " + (Listening ? "écoute " + xmlConfig.UsedIPAddress + ":" + xmlConfig.UsedPort.ToString() : "à l'arrêt");
		}
		#endregion

		#region Server members
		/// <summary>
		/// Closes any running dispatcher first, then captures the form. An input error aborts here
		/// with the server stopped. BasketTransmitter's static defaults receive the URL, only when
		/// it is non-empty, and the proxy settings. The allow list is passed only when not all
		/// clients are allowed. Listen uses the captured address and port, and then the controls
		/// are relocked.
		/// </summary>
		public void StartListening()
		{
			StopListening();
			CaptureConfiguration();
			if (xmlConfig.EpmsiURL != null && !xmlConfig.EpmsiURL.Equals(String.Empty))
				BasketTransmitter.DefaultUrl = xmlConfig.EpmsiURL;
			BasketTransmitter.DefaultUseProxy = xmlConfig.UseProxy;
			BasketTransmitter.DefaultUseProxyAutentification = xmlConfig.UseProxyAutentification;
			BasketTransmitter.DefaultProxyHost = xmlConfig.ProxyHost;
			BasketTransmitter.DefaultProxyPort = xmlConfig.ProxyPort;
			BasketTransmitter.DefaultProxyUser = xmlConfig.ProxyUser;
			BasketTransmitter.DefaultProxyPassword = xmlConfig.ProxyPassword;
			m_Dispatcher = new NetworkServerDispatcher();
			m_Dispatcher.Listener.EventLog = m_EventLog;
			m_Dispatcher.AllowAllClients = xmlConfig.AllowAllClients;
			m_Dispatcher.InstanciableType.Add(typeof(BasketTransmitter));
			if (! m_Dispatcher.AllowAllClients)
				foreach (string client in xmlConfig.AllowedClients)
					m_Dispatcher.AddAllowedClient(client);
			m_Dispatcher.Listen(xmlConfig.UsedIPAddress, xmlConfig.UsedPort);
			EnableControls();
		}
		/// <summary>
		/// Returns true without asking when not listening or when no connection is open. Otherwise
		/// the user's answer to the confirmation decides.
		/// </summary>
		private bool CheckCanStopListening()
		{
			return !Listening || (!this.m_Dispatcher.Listener.HasOpenedConnections || MessageAffiche.MessageAsk(formCaption, "Des connections sont encore actives.\nConfirmez la déconnexion ?"));
		}
		/// <summary>
		/// Does nothing when no dispatcher exists. Otherwise it closes the dispatcher and clears
		/// the field, so Listening turns false before the controls are refreshed.
		/// </summary>
		public void StopListening()
		{
			if (this.m_Dispatcher != null)
			{
				if (this.m_Dispatcher != null)
					m_Dispatcher.Close();
				m_Dispatcher = null;
				EnableControls();
			}
		}
		#endregion

		#region Server activité

		/// <summary>
		/// Captures the form, which may throw on bad input, and calls TestURL on a new
		/// BasketTransmitter with the same proxy settings. No URL is set on this instance. Failures
		/// surface as exceptions for btnTest_Click.
		/// </summary>
		public void TestEPMSI()
		{
			CaptureConfiguration();
			BasketTransmitter bsk = new BasketTransmitter();
			bsk.UseProxy = xmlConfig.UseProxy;
			bsk.UseProxyAutentification = xmlConfig.UseProxyAutentification;
			bsk.ProxyHost = xmlConfig.ProxyHost;
			bsk.ProxyPort = xmlConfig.ProxyPort;
			bsk.ProxyUser = xmlConfig.ProxyUser;
			bsk.ProxyPassword = xmlConfig.ProxyPassword;
			bsk.TestURL();
		}
		#endregion

		#region Log activité
		/// <summary>
		/// Applies one logged event to the connections view. Opened and rejected connections add an
		/// item to group 0 (active) or group 1 (closed). A close moves every active item with that
		/// address to group 1 in grey.
		/// </summary>
		private void HandleLogIncomingEvent(NetworkEvent e)
		{
			// Selection changes below raise SelectedIndexChanged, and the flag makes that handler
			// skip its refresh. One RefreshLog runs after the flag is cleared.
			m_refreshingLog = true;
			try
			{
				if ((e.EventType == NetworkEventType.ConnectionOpened) || (e.EventType == NetworkEventType.ConnectionRejected))
				{
					// New items join the selection only when every item is already selected. For
					// example, with 3 of 3 selected the fourth is selected too, and on an empty
					// list 0 equals 0, so the first item is selected. A narrowed filter is left
					// alone.
					bool scrollToEnd = (lvwGroupClients.Items.Count == lvwGroupClients.SelectedItems.Count);
					ListViewItem lvi = new ListViewItem(e.EventAddress, (e.EventType == NetworkEventType.ConnectionRejected) ? lvwGroupClients.Groups[1] : lvwGroupClients.Groups[0]);
					lvwGroupClients.Items.Add(lvi);
					if (scrollToEnd)
						lvwGroupClients.SelectedIndices.Add(lvi.Index);
				}
				else if (e.EventType == NetworkEventType.ConnectionClosed)
				{
					List<ListViewItem> connections = new List<ListViewItem>();
					foreach (ListViewItem lvi in lvwGroupClients.Groups[0].Items)
						if (lvi.Text.Equals(e.EventAddress))
							connections.Add(lvi);
					foreach (ListViewItem lvi in connections)
					{
						lvi.Group = lvwGroupClients.Groups[1];
						lvi.ForeColor = System.Drawing.Color.DarkGray;
					}
				}
				// The status strip flashes while any connection is active, and the poll interval
				// drops from 50 to 15 ms so pending events drain faster.
				this.toolStripStatusLabel.Flashing = lvwGroupClients.Groups[0].Items.Count > 0;
				this.timerProgression.Interval = this.toolStripStatusLabel.Flashing ? 15 : 50;
				m_refreshingLog = false;
				this.RefreshLog();
				if ((e.EventType == NetworkEventType.ConnectionClosed) || (e.EventType == NetworkEventType.ConnectionOpened) || (e.EventType == NetworkEventType.ConnectionRejected) || (e.EventType == NetworkEventType.Exception)
					|| (e.EventType == NetworkEventType.ListenerClosed) || (e.EventType == NetworkEventType.ListenerOpened))
				{
					ShowBalloonTip(e.ToString(), 2);
				}
			}
			catch {  }
			// Cleared again because an exception would have skipped the earlier reset.
			m_refreshingLog = false;
		}
		#endregion

		/// <summary>
		/// Creates the four bound columns on the first call, with AutoGenerateColumns off so only
		/// these appear. It then filters the log by the selected clients. The grid is rebound and
		/// scrolled to its last row when the selection changed, or when the filtered count differs
		/// from the row count. Otherwise the binding and scroll position are kept.
		/// </summary>
		public void RefreshLog()
		{
			if (DLG_Liste.Columns.Count == 0)
			{
				DLG_Liste.AutoGenerateColumns = false;
				DataGridViewTextBoxColumn colonne = new DataGridViewTextBoxColumn();
				colonne.DataPropertyName = "EventTimeHour";
				colonne.HeaderText = @"Heure";
				colonne.ReadOnly = true;
				colonne.Width = 100;
				colonne.HeaderCell.Style = DLG_Liste.DefaultCellStyle;
				DLG_Liste.Columns.Add(colonne);
				
				DataGridViewTextBoxColumn colonne2 = new DataGridViewTextBoxColumn();
				colonne2.DataPropertyName = "EventType";
				colonne2.HeaderText = @"Type d'événement";
				colonne2.ReadOnly = true;
				colonne2.Width = 120;
				DLG_Liste.Columns.Add(colonne2);

				DataGridViewTextBoxColumn colonne3 = new DataGridViewTextBoxColumn();
				colonne3.DataPropertyName = "EventAddress";
				colonne3.HeaderText = @"Adresse";
				colonne3.ReadOnly = true;
				colonne3.Width = 170;
				DLG_Liste.Columns.Add(colonne3);

				DataGridViewTextBoxColumn colonne4 = new DataGridViewTextBoxColumn();
				colonne4.DataPropertyName = "EventMessage";
				colonne4.HeaderText = @"Message";
				colonne4.ReadOnly = true;
				colonne4.Width = 150;
				DLG_Liste.Columns.Add(colonne4);

			}
			String filterKey = String.Empty;
			foreach (ListViewItem lvi in lvwGroupClients.SelectedItems)
				filterKey += lvi.Text;
			List<NetworkEvent> evvs = m_EventLog.Events.FindAll(FilterEvent);
			if (((logKey == filterKey) && (evvs.Count != DLG_Liste.Rows.Count)) || (logKey != filterKey))
			{
				DLG_Liste.DataSource = evvs;
				if (DLG_Liste.Rows.Count > 0)
					DLG_Liste.FirstDisplayedScrollingRowIndex = DLG_Liste.Rows.Count - 1;
			}
			logKey = filterKey;
		}

		/// <summary>
		/// Keeps only the eight listed event types. Among them, an event with an empty address
		/// always passes, and any other passes only when its address equals a selected client item.
		/// With nothing selected, only empty-address events show.
		/// </summary>
		private bool FilterEvent(NetworkEvent e)
		{
			if ((e.EventType == NetworkEventType.ConnectionOpened) || 
				(e.EventType == NetworkEventType.ConnectionClosed) || (e.EventType == NetworkEventType.ConnectionRejected) || 
				(e.EventType == NetworkEventType.Exception) || (e.EventType == NetworkEventType.ListenerClosed) || (e.EventType == NetworkEventType.ListenerOpened) || 
				(e.EventType == NetworkEventType.ObjectInstanciated) || (e.EventType == NetworkEventType.ObjectReleased))
			{
				if (e.EventAddress.Equals(String.Empty))
					return true;
				foreach (object item in lvwGroupClients.SelectedItems)
					if (((ListViewItem)item).Text.Equals(e.EventAddress))
						return true;
			}
			return false;
		}


		/// <summary>
		/// True only when a dispatcher exists and its state is not Closed, so a dispatcher that has
		/// closed reads as stopped.
		/// </summary>
		public bool Listening
		{
			get { return ((m_Dispatcher != null) && (m_Dispatcher.State != NetworkListenerState.Closed)); }
		}
		/// <summary>
		/// Switching on hides the form and shows the icon, titled with the window text, with a
		/// 4-second tip. Switching off restores a visible, normal window. Assigning the current
		/// value does nothing, which keeps repeated minimize events from acting twice.
		/// </summary>
		public bool TrayIcon
		{
			get { return (notifyIcon.Visible); }
			set
			{
				if (value != TrayIcon)
				{
					if (value)
					{
						this.Visible = false;
						notifyIcon.Visible = true;
						notifyIcon.Text = this.Text;
						ShowBalloonTip(@"Administration du serveur. Double-cliquez pour faire apparaître la fenêtre de gestion", 4);
					}
					else
					{
						notifyIcon.Visible = false;
						this.Visible = true;
						WindowState = FormWindowState.Normal;
					}
				}
			}
		}

		/// <summary>
		/// Only pumps window messages. The NetworkEvent is passed on but not used.
		/// </summary>
		private void HandleListenerLogEvent(object sender, NetworkListenerLogEventArgs e)
		{
			Application_DoEvents(e.NetworkEvent);
		}

		/// <summary>
		/// Pumps the message queue only once the window handle exists.
		/// </summary>
		private void Application_DoEvents(NetworkEvent e)
		{
			if (this.IsHandleCreated)
				Application.DoEvents();
		}

		/// <summary>
		/// Runs its block the first time the form becomes visible. Processes whose name matches,
		/// with any .vshost suffix removed, are counted, and a second copy sees 2, warns and exits.
		/// It then applies the saved icon mode by minimizing, which the Resize handler turns into
		/// the icon. If configured, it starts listening, reporting failures by balloon in icon mode
		/// or by message box otherwise.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			if (this.Visible && !isVisible)
			{
				String processName = Process.GetCurrentProcess().ProcessName.Replace(".vshost", "");
				Process[] processes = Process.GetProcesses();
				int instanceCount = 0;
				foreach (Process process in processes)
					if (process.ProcessName.Replace(".vshost", "").Equals(processName))
						instanceCount++;
				if (instanceCount > 1)
				{
					MessageAffiche.MessageWarning(formCaption, "Le serveur est déjà en cours d'exécution sur ce poste.");
					Application.Exit();
					return;
				}
				if (xmlConfig.RunAsTrayIcon)
					WindowState = FormWindowState.Minimized;
				if (xmlConfig.RunAtStart)
				{
					try
					{
						StartListening();
					}
					catch (Exception ex)
					{
						if (TrayIcon)
							ShowBalloonTip(ex.Message, 2);
						else
							MessageAffiche.MessageError(formCaption, ex.Message);
					}
				}
				timerProgression.Enabled = true;
				isVisible = true;
			}
			base.OnVisibleChanged(e);
		}

		#region Gestion des événements

		private void bouton_Exit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// After closing, flushes the log and saves the settings. A validation failure in
		/// CaptureConfiguration, or a flush error, skips the save silently.
		/// </summary>
		private void ServerInterfaceForm_Closed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				m_EventLog.Flush();
				CaptureConfiguration();
				SaveConfiguration();
			}
			catch { }
		}

		/// <summary>
		/// Acts only while listening. In window mode the user must confirm stopping and then, if
		/// connections are open, the disconnection; declining either one cancels the close. In icon
		/// mode no question is asked and the server stops directly.
		/// </summary>
		private void ServerInterfaceForm_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (Listening)
			{
				if (!TrayIcon)
					if (MessageAffiche.MessageAsk(formCaption, "Vous arrêtez l'écoute du serveur\nVous ne recevrez plus les fichiers utilisateurs. Confirmez ?"))
						e.Cancel = !CheckCanStopListening();
					else
						e.Cancel = true;
				if (! e.Cancel)
					StopListening();
			}
		}

		/// <summary>
		/// An empty result means nothing was entered, and the list is left unchanged.
		/// </summary>
		private void btnClientsAdd_Click(object sender, System.EventArgs e)
		{
			String ipAdress = ServerIPInputForm.InputIpAddress();
			if (ipAdress.Length > 0)
				lstClients.Items.Add(ipAdress);
		}

		private void btnClientsRemove_Click(object sender, System.EventArgs e)
		{
			if (this.lstClients.SelectedIndex >= 0)
				if (MessageAffiche.MessageAsk(formCaption, "Vous supprimez le client\n" + lstClients.Items[lstClients.SelectedIndex].ToString() + "\n de la liste des clients autorisés. Confirmez ?"))
					lstClients.Items.RemoveAt(lstClients.SelectedIndex);
		}

		/// <summary>
		/// Toggles the server. An InputControlException focuses the offending field and shows its
		/// message as a tooltip there; any other failure shows in an error box.
		/// </summary>
		private void btnStart_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (Listening)
				{
					if (CheckCanStopListening())
						StopListening();
				}
				else
					StartListening();
			}
			catch (InputControlException ex)
			{
				ex.InputControl.Focus();
				MessageAffiche.MesssageToolTip(formCaption, ex.Message, ex.InputControl);
			}
			catch (Exception ex)
			{
				MessageAffiche.MessageError(formCaption, ex.Message);
			}
		}

		/// <summary>
		/// The success message appears only when TestEPMSI returns without throwing. On failure the
		/// full exception text is shown.
		/// </summary>
		private void btnTest_Click(object sender, System.EventArgs e)
		{
			try
			{
				TestEPMSI();
				MessageAffiche.MessageInfo(formCaption, "Le Serveur EPMSI répond aux critères HTTP/POST attendus");
			}
			catch (Exception ex)
			{
				MessageAffiche.MessageError(formCaption, "Impossible d'effectuer le test HTTP !\n" + ex.ToString());
			}
		}

		private void EnableControls_Checked(object sender, System.EventArgs e)
		{
			EnableControls();
		}
		/// <summary>
		/// Replaces any key other than a digit or a control key such as backspace with the null
		/// character, for the two port boxes.
		/// </summary>
		private void txtCancelNumberOnly(object sender, KeyPressEventArgs e)
		{
			if (! (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar)))
				e.KeyChar = (char)0;
		}

		private void listView_Client_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{

		}

		/// <summary>
		/// Wired to the client list's SelectedIndexChanged. It rebinds the grid unless
		/// HandleLogIncomingEvent is in the middle of an update.
		/// </summary>
		private void timerRefreshLog_Tick(object sender, System.EventArgs e)
		{
			if (!m_refreshingLog)
				RefreshLog();
		}

		private void btnDefaultPort_Click(object sender, System.EventArgs e)
		{
			txtPortNumber.Text = Network.Constants.DefaultPort.ToString();
		}

		/// <summary>
		/// Advances the status animation, then hands at most one new log entry per tick to
		/// HandleLogIncomingEvent, so a burst of events catches up over several ticks. If the
		/// cursor is past the end of the list, it restarts at 0 and entries are replayed from the
		/// first.
		/// </summary>
		private void timerProgression_Tick(object sender, System.EventArgs e)
		{
			if (toolStripStatusLabel.Visible)
				toolStripStatusLabel.Progression();
			if (m_LogEventNumber > m_EventLog.Events.Count)
				m_LogEventNumber = 0;
			if (m_EventLog != null && m_EventLog.Events.Count > m_LogEventNumber)
			{
				HandleLogIncomingEvent(m_EventLog.Events[m_LogEventNumber]);
				m_LogEventNumber++;
			}
		}

		/// <summary>
		/// Cancels the menu unless a dispatcher exists and exactly one client is selected.
		/// Otherwise it labels the item with that address.
		/// </summary>
		private void cmsListViewClients_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (m_Dispatcher == null || lvwGroupClients.SelectedItems.Count != 1)
			{
				e.Cancel = true;
				return;
			}
			stripCloseConnection.Text = @"Déconnecter la connexion " + lvwGroupClients.SelectedItems[0].Text;
		}

		/// <summary>
		/// Wired to the whole menu's Click. It looks up the connection for the selected address,
		/// and nothing happens when the lookup returns null.
		/// </summary>
		private void stripCloseConnection_Click(object sender, System.EventArgs e)
		{
			if (m_Dispatcher != null)
				if (lvwGroupClients.SelectedItems.Count == 1)
				{
					NetworkConnection connection = m_Dispatcher.Listener.ConnectionByAddress(lvwGroupClients.SelectedItems[0].Text);
					if (connection != null)
						m_Dispatcher.Listener.CloseConnection(connection);
				}
		}
		
		private void notifyIcon_Show(object sender, System.EventArgs e)
		{
			TrayIcon = false;
		}

		/// <summary>
		/// Minimizing switches the form to icon mode.
		/// </summary>
		private void ServerInterfaceForm_Resize(object sender, System.EventArgs e)
		{
			if (this.WindowState == FormWindowState.Minimized)
				TrayIcon = true;
		}

		/// <summary>
		/// Shows a tip only in icon mode and when chkFeed is unchecked. The tip is shown with 0,
		/// and timerRinngToolTip removes it after timeout seconds, so 2 gives 2000 ms. Disabling
		/// the timer first restarts the countdown for each new tip.
		/// </summary>
		private void ShowBalloonTip(String message, int timeout)
		{
			if (TrayIcon && ! chkFeed.Checked)
			{
				timerRinngToolTip.Enabled = false;
				notifyIcon.BalloonTipTitle = this.Text;
				notifyIcon.BalloonTipText = message;
				notifyIcon.ShowBalloonTip(0);
				timerRinngToolTip.Interval = timeout * 1000;
				timerRinngToolTip.Enabled = true;
			}
		}

		private void cmsNotifyIcon_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		/// <summary>
		/// Wired to the icon menu's show item; it leaves icon mode.
		/// </summary>
		private void stripExit_Click(object sender, System.EventArgs e)
		{
			TrayIcon = false;
		}

		private void stripQuit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Keeps the form hidden on first show when icon mode is already active.
		/// </summary>
		private void ServerInterfaceForm_Shown(object sender, System.EventArgs e)
		{
			if (TrayIcon)
				this.Visible = false;
		}

		/// <summary>
		/// Keeps the per-user Run value in step with the box. Checking writes the executable path
		/// only when the value is empty. Unchecking overwrites a non-empty value with an empty
		/// string, which DisplayConfiguration reads back as unchecked.
		/// </summary>
		private void chkStartWithWindows_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkStartWithWindows.Checked)
			{
				if (Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", @"QUATEVIA.ePMSI.Server", String.Empty).ToString().Equals(String.Empty))
					Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", @"QUATEVIA.ePMSI.Server", Application.ExecutablePath);
			}
			else
			{
				if (!Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", @"QUATEVIA.ePMSI.Server", String.Empty).ToString().Equals(String.Empty))
					Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", @"QUATEVIA.ePMSI.Server", String.Empty);
			}
		}

		/// <summary>
		/// Blanks the proxy fields, then fills them from a client configuration loaded through
		/// ChargerAvecProxySystem. Each check-box change fires EnableControls. The port is written
		/// as given, so a port of 0 shows as '0'.
		/// </summary>
		private void btnCopyProxy_Click(object sender, System.EventArgs e)
		{
			this.chkUseProxy.Checked = false;
			this.txtHostName.Text = String.Empty;
			this.txtPort.Text = String.Empty;
			this.txtUserName.Text = String.Empty;
			this.txtPassword.Text = String.Empty;
			EPOPClientConfiguration config = new EPOPClientConfiguration();
			config.ChargerAvecProxySystem();
			this.chkUseProxy.Checked = config.UseProxy;
			this.txtHostName.Text = config.ProxyHost;
			this.txtPort.Text = config.ProxyPort.ToString();
			this.chkUseProxyAuthentification.Checked = config.UseProxyAutentification;
			this.txtUserName.Text = config.ProxyUser;
			this.txtPassword.Text = config.ProxyPassword;
		}

		/// <summary>
		/// Starts a helper executable from the application's folder. If it is missing, icon mode is
		/// left first so the error box is visible.
		/// </summary>
		private void btnMailLog_Click(object sender, System.EventArgs e)
		{
			String clientExecPath = Path.GetDirectoryName(Application.ExecutablePath);
			clientExecPath = clientExecPath + @"\QuateviaServerLogSender.exe";
			if (File.Exists(clientExecPath))
			{
				Process.Start(clientExecPath);
			}
			else
			{
				this.TrayIcon = false;
				MessageAffiche.MessageError(formCaption, "Le fichier " + clientExecPath + "\nn'a pas pu être trouvé ...");
			}
		}

		/// <summary>
		/// Hiding and reshowing the icon removes a balloon still on screen. The timer disables
		/// itself, so it fires once per tip.
		/// </summary>
		private void timerRinngToolTip_Tick(object sender, System.EventArgs e)
		{
			timerRinngToolTip.Enabled = false;
			if (this.notifyIcon.Visible)
			{
				this.notifyIcon.Visible = false;
				this.notifyIcon.Visible = true;
			}
		}

		/// <summary>
		/// A clicked balloon is already gone, so the pending removal is cancelled.
		/// </summary>
		private void notifyIcon_BalloonTipClicked(object sender, System.EventArgs e)
		{
			timerRinngToolTip.Enabled = false;
		}
		#endregion

		#region Code généré par le Concepteur Windows Form

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The groups are added in order, active then closed, and
		/// HandleLogIncomingEvent addresses them by index 0 and 1.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Connexions actives", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Connexions fermées", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerInterfaceForm));
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnMailLog = new System.Windows.Forms.Button();
			this.bouton_Exit = new System.Windows.Forms.Button();
			this.grpConfiguration = new System.Windows.Forms.GroupBox();
			this.pnlIPAddress = new System.Windows.Forms.Panel();
			this.chkFeed = new System.Windows.Forms.CheckBox();
			this.chkStartWithWindows = new System.Windows.Forms.CheckBox();
			this.cbbIpAddress = new System.Windows.Forms.ComboBox();
			this.lblIpAddress = new System.Windows.Forms.Label();
			this.btnDefaultPort = new System.Windows.Forms.Button();
			this.chkRunAtStart = new System.Windows.Forms.CheckBox();
			this.txtPortNumber = new System.Windows.Forms.TextBox();
			this.lblPortNumber = new System.Windows.Forms.Label();
			this.lblServerTitle = new System.Windows.Forms.Label();
			this.btnStart = new System.Windows.Forms.Button();
			this.pnlPort = new System.Windows.Forms.Panel();
			this.btnClientsRemove = new System.Windows.Forms.Button();
			this.btnClientsAdd = new System.Windows.Forms.Button();
			this.lstClients = new System.Windows.Forms.ListBox();
			this.optAllowClients = new System.Windows.Forms.RadioButton();
			this.optAllowAll = new System.Windows.Forms.RadioButton();
			this.lblClientsTitle = new System.Windows.Forms.Label();
			this.btnTest = new System.Windows.Forms.Button();
			this.pnlProxy = new System.Windows.Forms.Panel();
			this.btnCopyProxy = new System.Windows.Forms.Button();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.chkUseProxyAuthentification = new System.Windows.Forms.CheckBox();
			this.chkUseProxy = new System.Windows.Forms.CheckBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtHostName = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.lblProxyTitle = new System.Windows.Forms.Label();
			this.grpActivity = new System.Windows.Forms.GroupBox();
			this.lvwGroupClients = new System.Windows.Forms.ListView();
			this.colClient = new System.Windows.Forms.ColumnHeader();
			this.cmsListViewClients = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.stripCloseConnection = new System.Windows.Forms.ToolStripMenuItem();
			this.DLG_Liste = new System.Windows.Forms.DataGridView();
			this.lblEventsTitle = new System.Windows.Forms.Label();
			this.lblConnectionsTitle = new System.Windows.Forms.Label();
			this.timerProgression = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.cmsNotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.stripShow = new System.Windows.Forms.ToolStripMenuItem();
			this.stripQuit = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripStatusLabel = new Chase();
			this.timerRinngToolTip = new System.Windows.Forms.Timer(this.components);
			this.pnlBottom.SuspendLayout();
			this.grpConfiguration.SuspendLayout();
			this.pnlIPAddress.SuspendLayout();
			this.pnlPort.SuspendLayout();
			this.pnlProxy.SuspendLayout();
			this.grpActivity.SuspendLayout();
			this.cmsListViewClients.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DLG_Liste)).BeginInit();
			this.cmsNotifyIcon.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
			this.pnlBottom.Controls.Add(this.btnMailLog);
			this.pnlBottom.Controls.Add(this.bouton_Exit);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 498);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(769, 35);
			this.pnlBottom.TabIndex = 2;
			// 
			// btnMailLog
			// 
			this.btnMailLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMailLog.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnMailLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMailLog.Location = new System.Drawing.Point(600, 4);
			this.btnMailLog.Name = "btnMailLog";
			this.btnMailLog.Size = new System.Drawing.Size(75, 23);
			this.btnMailLog.TabIndex = 1;
			this.btnMailLog.Text = "&Journal...";
			this.btnMailLog.UseVisualStyleBackColor = true;
			this.btnMailLog.Click += new System.EventHandler(this.btnMailLog_Click);
			// 
			// bouton_Exit
			// 
			this.bouton_Exit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bouton_Exit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bouton_Exit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bouton_Exit.Location = new System.Drawing.Point(684, 5);
			this.bouton_Exit.Name = "bouton_Exit";
			this.bouton_Exit.Size = new System.Drawing.Size(75, 23);
			this.bouton_Exit.TabIndex = 0;
			this.bouton_Exit.Text = "&Quitter";
			this.bouton_Exit.UseVisualStyleBackColor = true;
			this.bouton_Exit.Click += new System.EventHandler(this.bouton_Exit_Click);
			// 
			// grpConfiguration
			// 
			this.grpConfiguration.BackColor = System.Drawing.Color.Transparent;
			this.grpConfiguration.Controls.Add(this.pnlIPAddress);
			this.grpConfiguration.Controls.Add(this.lblServerTitle);
			this.grpConfiguration.Controls.Add(this.btnStart);
			this.grpConfiguration.Controls.Add(this.pnlPort);
			this.grpConfiguration.Controls.Add(this.lblClientsTitle);
			this.grpConfiguration.Controls.Add(this.btnTest);
			this.grpConfiguration.Controls.Add(this.pnlProxy);
			this.grpConfiguration.Controls.Add(this.lblProxyTitle);
			this.grpConfiguration.Location = new System.Drawing.Point(8, 32);
			this.grpConfiguration.Name = "grpConfiguration";
			this.grpConfiguration.Size = new System.Drawing.Size(752, 268);
			this.grpConfiguration.TabIndex = 0;
			this.grpConfiguration.TabStop = false;
			this.grpConfiguration.Text = "Configuration du serveur";
			// 
			// pnlIPAddress
			// 
			this.pnlIPAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlIPAddress.Controls.Add(this.chkFeed);
			this.pnlIPAddress.Controls.Add(this.chkStartWithWindows);
			this.pnlIPAddress.Controls.Add(this.cbbIpAddress);
			this.pnlIPAddress.Controls.Add(this.lblIpAddress);
			this.pnlIPAddress.Controls.Add(this.btnDefaultPort);
			this.pnlIPAddress.Controls.Add(this.chkRunAtStart);
			this.pnlIPAddress.Controls.Add(this.txtPortNumber);
			this.pnlIPAddress.Controls.Add(this.lblPortNumber);
			this.pnlIPAddress.Location = new System.Drawing.Point(9, 41);
			this.pnlIPAddress.Name = "pnlIPAddress";
			this.pnlIPAddress.Size = new System.Drawing.Size(210, 189);
			this.pnlIPAddress.TabIndex = 0;
			// 
			// chkFeed
			// 
			this.chkFeed.AutoSize = true;
			this.chkFeed.Location = new System.Drawing.Point(6, 57);
			this.chkFeed.Name = "chkFeed";
			this.chkFeed.Size = new System.Drawing.Size(189, 17);
			this.chkFeed.TabIndex = 2;
			this.chkFeed.Text = "Pas de notification en mode icône";
			this.chkFeed.UseVisualStyleBackColor = true;
			// 
			// chkStartWithWindows
			// 
			this.chkStartWithWindows.AutoSize = true;
			this.chkStartWithWindows.Location = new System.Drawing.Point(6, 8);
			this.chkStartWithWindows.Name = "chkStartWithWindows";
			this.chkStartWithWindows.Size = new System.Drawing.Size(204, 17);
			this.chkStartWithWindows.TabIndex = 0;
			this.chkStartWithWindows.Text = "Lancer au démarrage de Windows";
			this.chkStartWithWindows.UseVisualStyleBackColor = true;
			this.chkStartWithWindows.CheckedChanged += new System.EventHandler(this.chkStartWithWindows_CheckedChanged);
			// 
			// cbbIpAddress
			// 
			this.cbbIpAddress.FormattingEnabled = true;
			this.cbbIpAddress.Location = new System.Drawing.Point(72, 84);
			this.cbbIpAddress.Name = "cbbIpAddress";
			this.cbbIpAddress.Size = new System.Drawing.Size(120, 21);
			this.cbbIpAddress.TabIndex = 3;
			// 
			// lblIpAddress
			// 
			this.lblIpAddress.AutoSize = true;
			this.lblIpAddress.Location = new System.Drawing.Point(4, 88);
			this.lblIpAddress.Name = "lblIpAddress";
			this.lblIpAddress.Size = new System.Drawing.Size(59, 13);
			this.lblIpAddress.TabIndex = 8;
			this.lblIpAddress.Text = "Adresse IP";
			// 
			// btnDefaultPort
			// 
			this.btnDefaultPort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnDefaultPort.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDefaultPort.Location = new System.Drawing.Point(72, 142);
			this.btnDefaultPort.Name = "btnDefaultPort";
			this.btnDefaultPort.Size = new System.Drawing.Size(93, 23);
			this.btnDefaultPort.TabIndex = 5;
			this.btnDefaultPort.Text = "Port par défaut";
			this.btnDefaultPort.UseVisualStyleBackColor = true;
			this.btnDefaultPort.Click += new System.EventHandler(this.btnDefaultPort_Click);
			// 
			// chkRunAtStart
			// 
			this.chkRunAtStart.AutoSize = true;
			this.chkRunAtStart.Location = new System.Drawing.Point(6, 32);
			this.chkRunAtStart.Name = "chkRunAtStart";
			this.chkRunAtStart.Size = new System.Drawing.Size(161, 17);
			this.chkRunAtStart.TabIndex = 1;
			this.chkRunAtStart.Text = "Écouter dès le lancement";
			this.chkRunAtStart.UseVisualStyleBackColor = true;
			this.chkRunAtStart.CheckedChanged += new System.EventHandler(this.EnableControls_Checked);
			// 
			// txtPortNumber
			// 
			this.txtPortNumber.Location = new System.Drawing.Point(72, 112);
			this.txtPortNumber.Name = "txtPortNumber";
			this.txtPortNumber.Size = new System.Drawing.Size(48, 21);
			this.txtPortNumber.TabIndex = 4;
			this.txtPortNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCancelNumberOnly);
			// 
			// lblPortNumber
			// 
			this.lblPortNumber.AutoSize = true;
			this.lblPortNumber.Location = new System.Drawing.Point(4, 116);
			this.lblPortNumber.Name = "lblPortNumber";
			this.lblPortNumber.Size = new System.Drawing.Size(27, 13);
			this.lblPortNumber.TabIndex = 6;
			this.lblPortNumber.Text = "Port";
			// 
			// lblServerTitle
			// 
			this.lblServerTitle.BackColor = System.Drawing.Color.DodgerBlue;
			this.lblServerTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblServerTitle.ForeColor = System.Drawing.Color.White;
			this.lblServerTitle.Location = new System.Drawing.Point(9, 21);
			this.lblServerTitle.Name = "lblServerTitle";
			this.lblServerTitle.Size = new System.Drawing.Size(162, 20);
			this.lblServerTitle.TabIndex = 12;
			this.lblServerTitle.Text = "Serveur";
			this.lblServerTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnStart
			// 
			this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStart.Location = new System.Drawing.Point(508, 236);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(112, 23);
			this.btnStart.TabIndex = 3;
			this.btnStart.Text = "&Démarrer";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// pnlPort
			// 
			this.pnlPort.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlPort.Controls.Add(this.btnClientsRemove);
			this.pnlPort.Controls.Add(this.btnClientsAdd);
			this.pnlPort.Controls.Add(this.lstClients);
			this.pnlPort.Controls.Add(this.optAllowClients);
			this.pnlPort.Controls.Add(this.optAllowAll);
			this.pnlPort.Location = new System.Drawing.Point(227, 41);
			this.pnlPort.Name = "pnlPort";
			this.pnlPort.Size = new System.Drawing.Size(228, 189);
			this.pnlPort.TabIndex = 1;
			// 
			// btnClientsRemove
			// 
			this.btnClientsRemove.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClientsRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClientsRemove.Location = new System.Drawing.Point(140, 152);
			this.btnClientsRemove.Name = "btnClientsRemove";
			this.btnClientsRemove.Size = new System.Drawing.Size(75, 23);
			this.btnClientsRemove.TabIndex = 4;
			this.btnClientsRemove.Text = "&Supprimer";
			this.btnClientsRemove.UseVisualStyleBackColor = true;
			this.btnClientsRemove.Click += new System.EventHandler(this.btnClientsRemove_Click);
			// 
			// btnClientsAdd
			// 
			this.btnClientsAdd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClientsAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClientsAdd.Location = new System.Drawing.Point(56, 152);
			this.btnClientsAdd.Name = "btnClientsAdd";
			this.btnClientsAdd.Size = new System.Drawing.Size(75, 23);
			this.btnClientsAdd.TabIndex = 3;
			this.btnClientsAdd.Text = "&Ajouter";
			this.btnClientsAdd.UseVisualStyleBackColor = true;
			this.btnClientsAdd.Click += new System.EventHandler(this.btnClientsAdd_Click);
			// 
			// lstClients
			// 
			this.lstClients.FormattingEnabled = true;
			this.lstClients.Location = new System.Drawing.Point(8, 33);
			this.lstClients.Name = "lstClients";
			this.lstClients.Size = new System.Drawing.Size(208, 108);
			this.lstClients.TabIndex = 2;
			// 
			// optAllowClients
			// 
			this.optAllowClients.AutoSize = true;
			this.optAllowClients.Location = new System.Drawing.Point(83, 7);
			this.optAllowClients.Name = "optAllowClients";
			this.optAllowClients.Size = new System.Drawing.Size(130, 17);
			this.optAllowClients.TabIndex = 1;
			this.optAllowClients.TabStop = true;
			this.optAllowClients.Text = "Clients de la liste";
			this.optAllowClients.UseVisualStyleBackColor = true;
			// 
			// optAllowAll
			// 
			this.optAllowAll.AutoSize = true;
			this.optAllowAll.Location = new System.Drawing.Point(11, 7);
			this.optAllowAll.Name = "optAllowAll";
			this.optAllowAll.Size = new System.Drawing.Size(48, 17);
			this.optAllowAll.TabIndex = 0;
			this.optAllowAll.TabStop = true;
			this.optAllowAll.Text = "Tous";
			this.optAllowAll.UseVisualStyleBackColor = true;
			this.optAllowAll.CheckedChanged += new System.EventHandler(this.EnableControls_Checked);
			// 
			// lblClientsTitle
			// 
			this.lblClientsTitle.BackColor = System.Drawing.Color.DodgerBlue;
			this.lblClientsTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblClientsTitle.ForeColor = System.Drawing.Color.White;
			this.lblClientsTitle.Location = new System.Drawing.Point(227, 21);
			this.lblClientsTitle.Name = "lblClientsTitle";
			this.lblClientsTitle.Size = new System.Drawing.Size(210, 20);
			this.lblClientsTitle.TabIndex = 7;
			this.lblClientsTitle.Text = "Clients autorisés";
			this.lblClientsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTest.Location = new System.Drawing.Point(627, 236);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(116, 23);
			this.btnTest.TabIndex = 4;
			this.btnTest.Text = "&Tester la connexion";
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// pnlProxy
			// 
			this.pnlProxy.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlProxy.Controls.Add(this.btnCopyProxy);
			this.pnlProxy.Controls.Add(this.txtPassword);
			this.pnlProxy.Controls.Add(this.label7);
			this.pnlProxy.Controls.Add(this.txtUserName);
			this.pnlProxy.Controls.Add(this.label6);
			this.pnlProxy.Controls.Add(this.chkUseProxyAuthentification);
			this.pnlProxy.Controls.Add(this.chkUseProxy);
			this.pnlProxy.Controls.Add(this.txtPort);
			this.pnlProxy.Controls.Add(this.label11);
			this.pnlProxy.Controls.Add(this.txtHostName);
			this.pnlProxy.Controls.Add(this.label9);
			this.pnlProxy.Location = new System.Drawing.Point(463, 41);
			this.pnlProxy.Name = "pnlProxy";
			this.pnlProxy.Size = new System.Drawing.Size(280, 188);
			this.pnlProxy.TabIndex = 2;
			// 
			// btnCopyProxy
			// 
			this.btnCopyProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCopyProxy.Location = new System.Drawing.Point(73, 6);
			this.btnCopyProxy.Name = "btnCopyProxy";
			this.btnCopyProxy.Size = new System.Drawing.Size(127, 23);
			this.btnCopyProxy.TabIndex = 0;
			this.btnCopyProxy.Text = "Proxy du système";
			this.btnCopyProxy.UseVisualStyleBackColor = true;
			this.btnCopyProxy.Click += new System.EventHandler(this.btnCopyProxy_Click);
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(144, 157);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(124, 21);
			this.txtPassword.TabIndex = 6;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(42, 161);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(71, 13);
			this.label7.TabIndex = 8;
			this.label7.Text = "Mot de passe";
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(144, 134);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(124, 21);
			this.txtUserName.TabIndex = 5;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(42, 138);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(55, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Utilisateur";
			// 
			// chkUseProxyAuthentification
			// 
			this.chkUseProxyAuthentification.AutoSize = true;
			this.chkUseProxyAuthentification.Location = new System.Drawing.Point(26, 112);
			this.chkUseProxyAuthentification.Name = "chkUseProxyAuthentification";
			this.chkUseProxyAuthentification.Size = new System.Drawing.Size(243, 17);
			this.chkUseProxyAuthentification.TabIndex = 4;
			this.chkUseProxyAuthentification.Text = "Le proxy nécessite une authentification";
			this.chkUseProxyAuthentification.UseVisualStyleBackColor = true;
			this.chkUseProxyAuthentification.CheckedChanged += new System.EventHandler(this.EnableControls_Checked);
			// 
			// chkUseProxy
			// 
			this.chkUseProxy.AutoSize = true;
			this.chkUseProxy.Location = new System.Drawing.Point(8, 37);
			this.chkUseProxy.Name = "chkUseProxy";
			this.chkUseProxy.Size = new System.Drawing.Size(236, 17);
			this.chkUseProxy.TabIndex = 1;
			this.chkUseProxy.Text = "Utiliser un serveur proxy";
			this.chkUseProxy.UseVisualStyleBackColor = true;
			this.chkUseProxy.CheckedChanged += new System.EventHandler(this.EnableControls_Checked);
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(144, 80);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(64, 21);
			this.txtPort.TabIndex = 3;
			this.txtPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCancelNumberOnly);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(24, 84);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(100, 13);
			this.label11.TabIndex = 2;
			this.label11.Text = "Port du proxy";
			// 
			// txtHostName
			// 
			this.txtHostName.Location = new System.Drawing.Point(144, 57);
			this.txtHostName.Name = "txtHostName";
			this.txtHostName.Size = new System.Drawing.Size(124, 21);
			this.txtHostName.TabIndex = 2;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(24, 61);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(74, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Nom du proxy";
			// 
			// lblProxyTitle
			// 
			this.lblProxyTitle.BackColor = System.Drawing.Color.DodgerBlue;
			this.lblProxyTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblProxyTitle.ForeColor = System.Drawing.Color.White;
			this.lblProxyTitle.Location = new System.Drawing.Point(463, 21);
			this.lblProxyTitle.Name = "lblProxyTitle";
			this.lblProxyTitle.Size = new System.Drawing.Size(249, 20);
			this.lblProxyTitle.TabIndex = 2;
			this.lblProxyTitle.Text = "Proxy";
			this.lblProxyTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// grpActivity
			// 
			this.grpActivity.BackColor = System.Drawing.Color.Transparent;
			this.grpActivity.Controls.Add(this.lvwGroupClients);
			this.grpActivity.Controls.Add(this.DLG_Liste);
			this.grpActivity.Controls.Add(this.lblEventsTitle);
			this.grpActivity.Controls.Add(this.lblConnectionsTitle);
			this.grpActivity.Location = new System.Drawing.Point(8, 308);
			this.grpActivity.Name = "grpActivity";
			this.grpActivity.Size = new System.Drawing.Size(752, 184);
			this.grpActivity.TabIndex = 1;
			this.grpActivity.TabStop = false;
			this.grpActivity.Text = "Activité du serveur";
			// 
			// lvwGroupClients
			// 
			this.lvwGroupClients.BackColor = System.Drawing.SystemColors.Control;
			this.lvwGroupClients.BackgroundImage = global::Quatevia.ePMSI.Properties.Resources.BackColor;
			this.lvwGroupClients.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colClient});
			this.lvwGroupClients.ContextMenuStrip = this.cmsListViewClients;
			this.lvwGroupClients.FullRowSelect = true;
			listViewGroup1.Header = "Connexions actives";
			listViewGroup1.Name = "lvgOpened";
			listViewGroup2.Header = "Connexions fermées";
			listViewGroup2.Name = "lvgClosed";
			this.lvwGroupClients.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
			listViewGroup1,
			listViewGroup2});
			this.lvwGroupClients.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvwGroupClients.HideSelection = false;
			this.lvwGroupClients.LabelWrap = false;
			this.lvwGroupClients.Location = new System.Drawing.Point(7, 40);
			this.lvwGroupClients.Name = "lvwGroupClients";
			this.lvwGroupClients.ShowItemToolTips = true;
			this.lvwGroupClients.Size = new System.Drawing.Size(169, 136);
			this.lvwGroupClients.TabIndex = 0;
			this.lvwGroupClients.UseCompatibleStateImageBehavior = false;
			this.lvwGroupClients.View = System.Windows.Forms.View.Details;
			this.lvwGroupClients.SelectedIndexChanged += new System.EventHandler(this.timerRefreshLog_Tick);
			this.lvwGroupClients.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_Client_ItemSelectionChanged);
			// 
			// colClient
			// 
			this.colClient.Text = "";
			this.colClient.Width = 140;
			// 
			// cmsListViewClients
			// 
			this.cmsListViewClients.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.stripCloseConnection});
			this.cmsListViewClients.Name = "cmsListViewClients";
			this.cmsListViewClients.Size = new System.Drawing.Size(200, 26);
			this.cmsListViewClients.Opening += new System.ComponentModel.CancelEventHandler(this.cmsListViewClients_Opening);
			this.cmsListViewClients.Click += new System.EventHandler(this.stripCloseConnection_Click);
			// 
			// stripCloseConnection
			// 
			this.stripCloseConnection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.stripCloseConnection.Name = "stripCloseConnection";
			this.stripCloseConnection.Size = new System.Drawing.Size(199, 22);
			this.stripCloseConnection.Text = "Déconnecter la connexion";
			// 
			// DLG_Liste
			// 
			this.DLG_Liste.AllowUserToAddRows = false;
			this.DLG_Liste.AllowUserToDeleteRows = false;
			this.DLG_Liste.AllowUserToOrderColumns = true;
			this.DLG_Liste.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
			this.DLG_Liste.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.DLG_Liste.BackgroundColor = System.Drawing.SystemColors.Control;
			this.DLG_Liste.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DLG_Liste.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.DLG_Liste.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.DLG_Liste.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.DLG_Liste.DefaultCellStyle = dataGridViewCellStyle3;
			this.DLG_Liste.GridColor = System.Drawing.Color.Gainsboro;
			this.DLG_Liste.Location = new System.Drawing.Point(183, 41);
			this.DLG_Liste.MultiSelect = false;
			this.DLG_Liste.Name = "DLG_Liste";
			this.DLG_Liste.ReadOnly = true;
			this.DLG_Liste.RowHeadersVisible = false;
			this.DLG_Liste.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
			this.DLG_Liste.RowTemplate.Height = 18;
			this.DLG_Liste.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DLG_Liste.Size = new System.Drawing.Size(561, 135);
			this.DLG_Liste.TabIndex = 1;
			// 
			// lblEventsTitle
			// 
			this.lblEventsTitle.BackColor = System.Drawing.Color.DodgerBlue;
			this.lblEventsTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblEventsTitle.ForeColor = System.Drawing.Color.White;
			this.lblEventsTitle.Location = new System.Drawing.Point(183, 21);
			this.lblEventsTitle.Name = "lblEventsTitle";
			this.lblEventsTitle.Size = new System.Drawing.Size(212, 20);
			this.lblEventsTitle.TabIndex = 6;
			this.lblEventsTitle.Text = "Événements";
			this.lblEventsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblConnectionsTitle
			// 
			this.lblConnectionsTitle.BackColor = System.Drawing.Color.DodgerBlue;
			this.lblConnectionsTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblConnectionsTitle.ForeColor = System.Drawing.Color.White;
			this.lblConnectionsTitle.Location = new System.Drawing.Point(7, 21);
			this.lblConnectionsTitle.Name = "lblConnectionsTitle";
			this.lblConnectionsTitle.Size = new System.Drawing.Size(136, 20);
			this.lblConnectionsTitle.TabIndex = 5;
			this.lblConnectionsTitle.Text = "Connexions";
			this.lblConnectionsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timerProgression
			// 
			this.timerProgression.Enabled = true;
			this.timerProgression.Interval = 50;
			this.timerProgression.Tick += new System.EventHandler(this.timerProgression_Tick);
			// 
			// notifyIcon
			// 
			this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.notifyIcon.ContextMenuStrip = this.cmsNotifyIcon;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "Serveur";
			this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_Show);
			// 
			// cmsNotifyIcon
			// 
			this.cmsNotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.stripShow,
			this.stripQuit});
			this.cmsNotifyIcon.Name = "cmsListViewClients";
			this.cmsNotifyIcon.Size = new System.Drawing.Size(192, 48);
			this.cmsNotifyIcon.Opening += new System.ComponentModel.CancelEventHandler(this.cmsNotifyIcon_Opening);
			// 
			// stripShow
			// 
			this.stripShow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.stripShow.Name = "stripShow";
			this.stripShow.Size = new System.Drawing.Size(191, 22);
			this.stripShow.Text = "Afficher la fenêtre de gestion";
			this.stripShow.Click += new System.EventHandler(this.stripExit_Click);
			// 
			// stripQuit
			// 
			this.stripQuit.Name = "stripQuit";
			this.stripQuit.Size = new System.Drawing.Size(191, 22);
			this.stripQuit.Text = "&Quitter";
			this.stripQuit.Click += new System.EventHandler(this.stripQuit_Click);
			// 
			// toolStripStatusLabel
			// 
			this.toolStripStatusLabel.BackColor = System.Drawing.Color.Transparent;
			this.toolStripStatusLabel.DrawSquares = false;
			this.toolStripStatusLabel.Flashing = false;
			this.toolStripStatusLabel.Location = new System.Drawing.Point(10, 7);
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			this.toolStripStatusLabel.Size = new System.Drawing.Size(749, 24);
			this.toolStripStatusLabel.TabIndex = 14;
			// 
			// timerRinngToolTip
			// 
			this.timerRinngToolTip.Interval = 50;
			this.timerRinngToolTip.Tick += new System.EventHandler(this.timerRinngToolTip_Tick);
			// 
			// ServerInterfaceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Lavender;
			this.BackgroundImage = global::Quatevia.ePMSI.Properties.Resources.BackColor;
			this.CancelButton = this.bouton_Exit;
			this.ClientSize = new System.Drawing.Size(769, 533);
			this.Controls.Add(this.toolStripStatusLabel);
			this.Controls.Add(this.grpActivity);
			this.Controls.Add(this.grpConfiguration);
			this.Controls.Add(this.pnlBottom);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ServerInterfaceForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Serveur ePMSI";
			this.Shown += new System.EventHandler(this.ServerInterfaceForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ServerInterfaceForm_Closed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ServerInterfaceForm_Closing);
			this.Resize += new System.EventHandler(this.ServerInterfaceForm_Resize);
			this.pnlBottom.ResumeLayout(false);
			this.grpConfiguration.ResumeLayout(false);
			this.pnlIPAddress.ResumeLayout(false);
			this.pnlIPAddress.PerformLayout();
			this.pnlPort.ResumeLayout(false);
			this.pnlPort.PerformLayout();
			this.pnlProxy.ResumeLayout(false);
			this.pnlProxy.PerformLayout();
			this.grpActivity.ResumeLayout(false);
			this.cmsListViewClients.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DLG_Liste)).EndInit();
			this.cmsNotifyIcon.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
