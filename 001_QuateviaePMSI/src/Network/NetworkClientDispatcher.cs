using System;
using System.Reflection;

namespace Quatevia.ePMSI.Network
{
	/// <summary>
	/// Classe de gestion des échanges côté client.
	/// </summary>
	public class NetworkClientDispatcher : NetworkDispatcher
	{
		/// <summary>
		/// The client never opens dialogs on the server's behalf, so none is created from an
		/// incoming dialog type.
		/// </summary>
		protected override NetworkDialog CreateDialog(int _connectionId, int _dialogType)
		{
			return null;
		}
		/// <summary>
		/// Constructeur.
		/// </summary>
		public NetworkClientDispatcher()
			: base()
		{
			// All listener events are wired once here; the handlers come from the base dispatcher.
			this.listener = new NetworkClientListener();
			this.listener.DataReceived += new NetworkReceptionEventHandler(listener_DataReceived);
			this.listener.ConnectionOpened += new NetworkConnectionOpenedEventHandler(listener_ConnectionOpened);
			this.listener.ConnectionClosed += new NetworkConnectionClosedEventHandler(listener_ConnectionClosed);
			this.listener.ListenerStateChanged += new NetworkListenerStateChangedEventHandler(listener_ListenerStateChanged);
			this.listener.ConnectionStateChanged += new NetworkConnectionStateChangedEventHandler(listener_ConnectionStateChanged);
			this.listener.DataSended += new NetworkEmissionEventHandler(listener_DataSended);
		}

		/// <summary>
		/// Proprité donnant un accès au listener sous forme de type client.
		/// </summary>
		public NetworkClientListener ClientListener { get { return this.listener as NetworkClientListener; } }
		/// <summary>
		/// Etablit une connexion avec le serveur.
		/// </summary>
		/// <param name="_ipAddress"></param>
		/// <param name="_port"></param>
		/// <returns></returns>
		public int Connect(string _ipAddress, int _port)
		{
			// Returns the connection id to use for later dialogs and proxies.
			return this.ClientListener.Connect(_ipAddress, _port).Id;
		}

		public object CallServerMethod(int _connectionId, int _objectId, MethodInfo _methodInfo, object[] _parametersValues)
		{
			NetworkClientMethodCallDialog netDialog = new NetworkClientMethodCallDialog(this, _connectionId, _objectId, _methodInfo, _parametersValues);
			this.OpenDialog(netDialog);
			// Blocks the caller, pumping listener events until the dialog ends or aborts; replies
			// are handled on this same thread.
			while (netDialog.State == NetworkDialogState.Running)
				this.listener.DoEvents();
			// After an abort the result is the exception, returned rather than thrown.
			return netDialog.Result;
		}
		/// <summary>
		/// Instancie un objet sur le serveur.
		/// </summary>
		/// <param name="_connectionId"></param>
		/// <param name="_typeName"></param>
		/// <param name="_argsType"></param>
		/// <param name="_argsValues"></param>
		/// <returns></returns>
		public object InstanciateServerObject(int _connectionId, string _typeName, Type[] _argsType, object[] _argsValues)
		{
			NetworkClientObjectInstanciationDialog dialog = new NetworkClientObjectInstanciationDialog(this, _connectionId, _typeName, _argsType, _argsValues);
			this.OpenDialog(dialog);
			// Same blocking loop as a method call; the result is the server object id or an
			// exception.
			while (dialog.State == NetworkDialogState.Running)
				this.listener.DoEvents();
			return dialog.Result;
		}

		public void SetServerProperty(int _connectionId, int _objectId, NetworkMessagePropertyHeader _propertyHeader)
		{
		}

		public object GetServerProperty(int _connectionId, int _objectId, NetworkMessagePropertyHeader _propertyHeader)
		{
			return null;
		}
	}
}
