using System;
using System.Collections.Generic;

namespace Quatevia.ePMSI.Network
{
	/// <summary>
	/// Enumération des états d'une boîte de dialogue.
	/// </summary>
	public enum NetworkDialogState { Running, Terminated, TerminatedNotCompleted };
	/// <summary>
	/// Classe abstraite des boîtes de dialogue.
	/// </summary>
	public abstract class NetworkDialog
	{
		private int connectionId;
		private NetworkDialogState state;
		private NetworkDispatcher dispatcher;
		private object result;
		/// <summary>
		/// Identifiant de la boîte de dialogue.
		/// </summary>
		protected string name;
		
		/// <summary>
		/// Méthode constructeur.
		/// </summary>
		/// <param name="_dispatcher"></param>
		/// <param name="_connexionId"></param>
		public NetworkDialog(NetworkDispatcher _dispatcher, int _connexionId)
		{
			this.name = "NetworkDialog";
			this.dispatcher = _dispatcher;
			this.connectionId = _connexionId;
		}
		/// <summary>
		/// Identifiant de la connextion associée.
		/// </summary>
		public int ConnectionId
		{
			get { return this.connectionId; }
			set { this.connectionId = value; }
		}
		/// <summary>
		/// Etat de la boîte de dialogue.
		/// </summary>
		public NetworkDialogState State { get { return this.state; } }
		/// <summary>
		/// Dispatcher associé à la boîte de dialogue.
		/// </summary>
		public NetworkDispatcher Dispatcher { get { return this.dispatcher; } }
		/// <summary>
		/// Résulat de l'exécution de la boîte de dialogue.
		/// </summary>
		public object Result { get { return this.result; } }
		/// <summary>
		/// Nom de la boîte de dialogue.
		/// </summary>
		public string Name { get { return this.name; } }

		/// <summary>
		/// Démarrage d'une boîte de dialogue.
		/// </summary>
		public virtual void Begin()
		{
		}
		/// <summary>
		/// Fermeture d'une boîte de dialogue (sur le serveur ou sur le client)...
		/// </summary>
		/// <param name="_result"></param>
		/// <param name="_isInitiator"></param>
		public virtual void End(object _result, bool _isInitiator)
		{
			// Result and state are set before the message is sent so a waiting loop sees the
			// dialog finished.
			this.result = _result;
			this.state = NetworkDialogState.Terminated;
			// When the dispatcher frees closed dialogs, this one is removed from its list but the
			// caller's reference still reads Result.
			if (this.dispatcher.FreeClosedDialogs)
				this.dispatcher.Dialogs.Remove(this);
			// Only the side that ends the dialog notifies the peer, so a received end is not
			// echoed back.
			if (_isInitiator)
				this.Send(new NetworkMessageDialogEnd(_result));
		}
		/// <summary>
		/// Arrêt d'une boîte de dialogue (sur le serveur ou sur le client)...
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="_isInitialor"></param>
		public void Abort(Exception ex, bool _isInitialor)
		{
			// The exception becomes the result, which blocking callers receive as their return
			// value.
			this.result = ex;
			this.state = NetworkDialogState.TerminatedNotCompleted;
			if (this.dispatcher.FreeClosedDialogs)
				this.dispatcher.Dialogs.Remove(this);
			if (_isInitialor)
			{
				// The abort notice is sent only over a connection that is still open.
				NetworkConnection connection = this.dispatcher.Listener.ConnectionById(this.ConnectionId);
				if (connection != null && connection.Connected)
					this.Send(new NetworkMessageDialogAbort(ex));
			}
		}
        /// <summary>
        /// Réception d'un message pour la boîte de dialogue.
        /// </summary>
        /// <param name="_message"></param>
        public virtual void Receive(NetworkMessage _message)
		{
		}
		/// <summary>
		/// Envoi d'un message pour la boîte de dialogue.
		/// </summary>
		/// <param name="_message"></param>
		public virtual void Send(NetworkMessage _message)
		{
			this.dispatcher.Send(this.connectionId, _message);
		}
		/// <summary>
		/// Execution a priori utile pour les méthodes asynchones éventuelles.
		/// </summary>
		public virtual void Execute()
		{
		}
	}
}
