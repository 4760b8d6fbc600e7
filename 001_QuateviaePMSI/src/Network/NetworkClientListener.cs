/*
 * Runs the client side of the listener, which makes outgoing connections instead of accepting
 * incoming ones. InternalListen activates the listener and reports Connecting, then Listening. It
 * then loops until closingNeeded is set, calling Listen on each current connection, then
 * InternalDisconnect and DoEvents; on exit it always deactivates and reports Closed. Connect opens
 * a TCP socket to a host, registers it as a connection and polls for up to about five seconds for
 * it to become authorized. Any failure becomes a failed connection entry carrying a
 * NetworkException, which Connect rethrows. Connect refuses to run while the listener is Closed.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Quatevia.ePMSI.Network
{
    public class NetworkClientListener : NetworkListener
    {
        /// <summary>
        /// Boucle d'écoute interne du client
        /// </summary>
        protected override void InternalListen()
        {

            // Cleared at the start of each run so that a failure from an earlier run is not
            // reported for this one.
            crashException = null;
            try
            {
                try
                {
                    // Connexion au serveur
                    ListenerStateChange(NetworkListenerState.Connecting);
                    Activate();

                    // Lancement de l'écoute
                    ListenerStateChange(NetworkListenerState.Listening);
                    while (closingNeeded == false)
                    {
                        // Iterates over a snapshot, because Connect can add entries to Connections
                        // and remove them while this loop runs, and changing a list during a
                        // foreach over it would throw.
                        NetworkConnection[] connections = Connections.ToArray();
                        foreach (NetworkConnection connection in connections)
                            if (connection != null)
                                connection.Listen();
                        InternalDisconnect();
                        DoEvents();
                    }

                }
                finally
                {
                    // Runs even when Activate or a connection's Listen throws. Resetting
                    // closingNeeded lets a later start loop again instead of exiting at once.
                    // Closed is reported before the outer catch stores the exception.
                    DeActivate();
                    closingNeeded = false;
                    ListenerStateChange(NetworkListenerState.Closed);
                }
            }
            catch (Exception e)
            {
                // The exception is kept in crashException rather than propagated, and DoEvents
                // still runs so that pending events are handled after the crash.
                crashException = e;
                DoEvents();
            }
        }

        /// <summary>
        /// Never throws. It returns either an authorized connection or an entry from
        /// AddFailedConnection whose AbortException describes the failure, and Connect inspects
        /// that entry.
        /// </summary>
        protected NetworkConnection InternalConnect(string _ipAddress, int _port)
        {
            NetworkConnection _conn = null;

            Socket serverSocket = null;
            try
            {
                // The state is saved so that the finally block can restore it after Connecting is
                // reported temporarily, for example Listening, then Connecting, then back to
                // Listening.
                NetworkListenerState oldState = State;
                try
                {
                    // Signalement de l'état connexion
                    ListenerStateChange(NetworkListenerState.Connecting);
                    IPHostEntry ipHostInfo = Dns.GetHostEntry(_ipAddress);
                    // Prefers the first IPv4 address, because the socket below is created for
                    // InterNetwork, and otherwise falls back to the first address of any family.
                    // An empty address list makes the index throw, and the outer catch turns that
                    // into a failed connection.
                    IPAddress ipAddress = Array.Find(ipHostInfo.AddressList, delegate(IPAddress address)
                    {
                        return address.AddressFamily == AddressFamily.InterNetwork;
                    }) ?? ipHostInfo.AddressList[0];

                    // Création d'un socket de sortie
                    serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // Création d'un point de sortie
                    IPEndPoint endPoint = new IPEndPoint(ipAddress, _port);

                    // Connexion
                    serverSocket.Connect(endPoint);
                    // Registering the socket in Connections puts it in the collection that the
                    // listen loop services.
                    _conn = FindOrAddConnection(serverSocket);

                    // Attente de l'autorisation
                    DateTime timeOut = DateTime.Now;
                    bool autorizeTomeOut = false;
                    // Leaves the loop when the connection is authorized, drops, records an abort
                    // exception, or more than 5 seconds have passed. With 10 ms sleeps, a server
                    // that never answers costs about 500 polls.
                    while ((!_conn.Autorized) && (_conn.Connected) && (_conn.AbortException == null))
                    {
                        Thread.Sleep(10);
                        autorizeTomeOut = (DateTime.Now.Subtract(timeOut).TotalSeconds > 5.0);
                        if (autorizeTomeOut)
                            break;
                    }
                    // Success needs both authorization and no abort exception, so a connection
                    // that closed before being authorized counts as a failure.
                    if ((_conn.AbortException == null) && (_conn.Autorized))
                        // La connexion est reussie...
                        return _conn;
                    else
                    {
                        // La connexion a echouée
                        Connections.Remove(_conn);
                        // The connection is removed from Connections before its socket is closed.
                        // The error is chosen in order: the connection's own abort exception
                        // first, then the timeout message, and otherwise the no-authorization
                        // message.
                        serverSocket.Close();
                        if (_conn.AbortException != null)
                            _conn = AddFailedConnection(_ipAddress, _conn.AbortException);
                        else
                            if (autorizeTomeOut == true)
                                _conn = AddFailedConnection(_ipAddress, new NetworkException(string.Format("Liaison au serveur {0} impossible : le serveur ne repond pas", _ipAddress)));
                            else
                                _conn = AddFailedConnection(_ipAddress, new NetworkException(string.Format("Liaison au serveur {0} impossible : Pas d'autorisation de liaison depuis le serveur", _ipAddress)));
                    }
                }
                finally
                {
                    // Retour à l'état initial
                    ListenerStateChange(oldState);
                }
            }
            catch (Exception e)
            {
                // Covers DNS lookup and Connect failures. The socket may still be null at this
                // point, and the original exception is kept as the inner exception.
                if (serverSocket != null)
                    serverSocket.Close();
                _conn = AddFailedConnection(_ipAddress, new NetworkException(string.Format("Liaison impossible avec le serveur {0} : {1}", _ipAddress, e.Message), e));
            }
            return _conn;
        }
        /// <summary>
        /// Turns the failed-connection result of InternalConnect into a thrown exception, so
        /// callers get back only connections that succeeded.
        /// </summary>
        public NetworkConnection Connect(string _ipAdress, int _port)
        {
            if (state == NetworkListenerState.Closed)
                throw new NetworkException("Connect appelé alors que le socket est fermé. Demarrer le client avant");
            NetworkConnection conn = InternalConnect(_ipAdress, _port);
            if (conn.AbortException != null)
                throw conn.AbortException;
            return conn;
        }
        /// <summary>
        /// Same as the overload above, using Constants.DefaultPort.
        /// </summary>
        public NetworkConnection Connect(string _ipAdress)
        {
            return Connect(_ipAdress, Constants.DefaultPort);
        }

        public NetworkClientListener()
            : base()
        {

        }
    }

}
