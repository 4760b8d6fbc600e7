/*
 * Runs the server side of the listener. It binds a TCP socket to the configured endpoint, or to
 * every address on the default port, and listens with a backlog of 100. It starts one asynchronous
 * accept through AcceptCallback, then runs the same service loop as the client until closingNeeded
 * is set. An opened connection is accepted when AllowAllClients is set or the remote IP's text is
 * in AllowedClients, and DoListenerConnectionOpened can still change that decision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;


namespace Quatevia.ePMSI.Network
{
    public class NetworkServerListener : NetworkListener
    {
        private List<string> _AllowedClients;
        private bool _AllowAllClients;

        /// <summary>
        /// Permet le démarrage du listener en allant reserver un port sur le système
        /// </summary>
        protected override void Activate()
        {
            IPEndPoint localEndPoint;
            // With no configured endpoint, the listener binds to all local addresses on
            // Constants.DefaultPort. Otherwise it copies the configured address and port.
            if (endPoint == null)
            {
                // Écoute de toutes les adresses sur le port d'écoute 
                localEndPoint = new IPEndPoint(IPAddress.Any, Constants.DefaultPort);
            }
            else
            {
                localEndPoint = new IPEndPoint(endPoint.Address, endPoint.Port);
            }

            // Création du socket serveur
            listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(localEndPoint);
        }

        /// <summary>
        /// Boucle d'écoute interne du serveur
        /// </summary>
        protected override void InternalListen()
        {
            crashException = null;
            try
            {
                try
                {
                    ListenerStateChange(NetworkListenerState.Connecting);

                    Activate();

                    // Lancement de l'écoute
                    ListenerStateChange(NetworkListenerState.Listening);
                    // The operating system queues up to 100 pending connections. Only one accept
                    // is started here, with the listener socket passed as the callback state.
                    listener.Listen(100);
                    listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);

                    // Boucle de traitement des messages
                    while (closingNeeded == false)
                    {
                        NetworkConnection[] connections = Connections.ToArray();
                        foreach (NetworkConnection connection in connections)
                            if (connection != null)
                                connection.Listen();
                        InternalDisconnect();
                        DoEvents();
                    }
                    // A final DoEvents after the loop handles events raised during the last pass,
                    // before the finally block deactivates the listener.
                    DoEvents();
                }
                finally
                {
                    DeActivate();
                    closingNeeded = false;
                    ListenerStateChange(NetworkListenerState.Closed);
                }
            }
            catch (Exception e)
            {
                crashException = e;
                DoEvents();
            }
        }

        protected override bool ListenerConnectionOpened(NetworkConnection _connection)
        {
            // The address text must match an entry exactly. If the list is empty and
            // AllowAllClients is false, every client is refused.
            bool valret = AllowAllClients || (AllowedClients.IndexOf(((IPEndPoint)_connection.Socket.RemoteEndPoint).Address.ToString()) >= 0);
            // valret is passed by ref so that the hook can overrule the allow-list decision in
            // either direction.
            DoListenerConnectionOpened(_connection, ref valret);
            return valret;
        }

        public NetworkServerListener()
            : base()
        {
            _AllowedClients = new List<string>();
            connectionCounter = 1;
        }

        /// <summary>
        /// Returns the live list, and callers fill it directly with addresses to allow.
        /// </summary>
        public List<string> AllowedClients
        {
            get { return _AllowedClients; }
        }

        /// <summary>
        /// False unless set, since the constructor leaves it at its default, so by default only
        /// listed addresses are accepted.
        /// </summary>
        public bool AllowAllClients
        {
            get { return _AllowAllClients; }
            set { _AllowAllClients = value; }
        }
    }

}
