/*
 * Accepts incoming clients on a socket and keeps a NetworkConnection for each one. It re-raises
 * their data, state and close events as its own, with the listener as sender. Listen starts a
 * background thread that runs the subclass's InternalListen and waits until the state becomes
 * Listening. Close asks that thread to stop through closingNeeded and waits for it. AcceptCallback
 * handles each arriving client, asks the ConnectionOpened handlers whether to keep it, and then
 * re-arms the asynchronous accept. The connections list is shared across threads and locked on
 * itself. Openings, refusals, closings and errors are written to the event log when one is set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Quatevia.ePMSI.Network
{
    /// <summary>
    /// Base of the client and server listeners: runs InternalListen on its own thread, keeps the
    /// connections, forwards their events and writes what happens to the event log.
    /// </summary>
    public abstract class NetworkListener
    {
        /// <summary>
        /// Cleared at each Listen; if it is set when the start wait ends, Listen rethrows it on the
        /// caller's thread.
        /// </summary>
        protected Exception crashException;
        /// <summary>
        /// Volatile because Close sets it on the caller's thread while the accept callbacks read it
        /// on other threads.
        /// </summary>
        protected volatile bool closingNeeded;
        protected NetworkListenerState state;
        protected IPEndPoint endPoint;
        protected Socket listener;
        /// <summary>
        /// Starts at 1 and grows for every new or failed connection, so ids are not reused within
        /// one listener.
        /// </summary>
        protected int connectionCounter;
        /// <summary>
        /// Guarded by locking the list itself. The public Connections property gives the list out
        /// without that lock.
        /// </summary>
        private List<NetworkConnection> connections = new List<NetworkConnection>();
        private NetworkEventLog eventLog;
        private Thread listeningThread;

        public event NetworkReceptionEventHandler DataReceived;
        public event NetworkEmissionEventHandler DataSended;
        public event NetworkConnectionOpenedEventHandler ConnectionOpened;
        public event NetworkConnectionClosedEventHandler ConnectionClosed;
        public event NetworkConnectionStateChangedEventHandler ConnectionStateChanged;
        public event NetworkListenerStateChangedEventHandler ListenerStateChanged;

        protected NetworkListener()
        {
            connectionCounter = 1;
        }

        public NetworkListenerState State { get { return state; } }
        public List<NetworkConnection> Connections { get { return connections; } }
        public NetworkEventLog EventLog { get { return eventLog; } set { eventLog = value; } }

        public bool HasOpenedConnections
        {
            get { lock (connections) return connections.Exists(c => c.Connected); }
        }

        public NetworkConnection ConnectionById(int _id)
        {
            lock (connections) return connections.Find(c => c.Id == _id);
        }

        public NetworkConnection ConnectionByAddress(string _address)
        {
            // Returns the first connection whose remote address matches, or null.
            lock (connections) return connections.Find(c => c.RemoteIPAdress == _address);
        }

        public void AddEventToLog(NetworkEvent _event)
        {
            if (eventLog != null)
                eventLog.AddEvent(_event);
        }

        /// <summary>Sends data as it is on a connection (a FileInfo is sent as a file).</summary>
        public void Send(int _connectionId, System.Runtime.Serialization.ISerializable _data)
        {
            // The checks run in order: listener closed, unknown id, then disconnected connection.
            // Each one throws a NetworkException with its own message.
            if (state == NetworkListenerState.Closed)
                throw new NetworkException(Messages.Network.NetworkMessageSendWhenClosed);
            NetworkConnection connection = ConnectionById(_connectionId);
            if (connection == null)
                throw new NetworkException(string.Format(Messages.Network.NetworkMessageUnknownConnection, _connectionId));
            if (!connection.Connected)
                throw new NetworkException(string.Format(Messages.Network.NetworkMessageClosedConnection, _connectionId));
            connection.Send(_data);
        }

        /// <summary>Ends a connection: the peer is told, then the socket is closed.</summary>
        public void CloseConnection(NetworkConnection _connection)
        {
            // A failure to send the shutdown notice is ignored, so the socket is still closed.
            if (_connection.Connected)
                try { _connection.Send(new NetworkMessageConnectionShutdown()); }
                catch { }
            _connection.Close();
        }

        public void Listen(string _address, int _port)
        {
            if (string.IsNullOrEmpty(_address))
                throw new NetworkException(Messages.NetworkErrors.MessageEndPointNotDefined);
            // IPAddress.Parse throws on text that is not an IP address, before any thread starts.
            endPoint = new IPEndPoint(IPAddress.Parse(_address), _port);
            Listen();
        }

        /// <summary>
        /// Starts the listening thread and returns once it listens; a failure to start is thrown
        /// here.
        /// </summary>
        public void Listen()
        {
            // Does nothing unless the listener is Closed, so a second call while listening starts
            // no second thread.
            if (state != NetworkListenerState.Closed)
                return;
            crashException = null;
            closingNeeded = false;
            listeningThread = new Thread(InternalListen);
            listeningThread.Name = Constants.AsyncListeningTreadName;
            // A background thread does not keep the process alive on exit.
            listeningThread.IsBackground = true;
            listeningThread.Start();
            DateTime start = DateTime.Now;
            // Polls every millisecond until the state is Listening, the thread has died, or
            // ListeningTimeOut seconds have passed. On a timeout with no crash, it returns without
            // an error.
            while (state != NetworkListenerState.Listening && listeningThread.IsAlive && DateTime.Now.Subtract(start).TotalSeconds < Constants.ListeningTimeOut)
                DoEvents();
            if (crashException != null)
                throw crashException;
        }

        public void Close()
        {
            if (listeningThread == null)
                return;
            closingNeeded = true;
            // Waits at most ListeningTimeOut seconds; the thread reference is dropped even if the
            // thread has not yet ended.
            listeningThread.Join(Constants.ListeningTimeOut * 1000);
            listeningThread = null;
        }

        protected abstract void InternalListen();

        protected virtual void Activate()
        {
        }

        /// <summary>Stops accepting and closes every connection.</summary>
        protected virtual void DeActivate()
        {
            // The listening socket is closed first, so no new client is accepted while the others
            // are being closed.
            if (listener != null)
            {
                try { listener.Close(); }
                catch { }
                listener = null;
            }
            NetworkConnection[] opened;
            // The connections are closed on a snapshot, outside the lock, because closing sends a
            // message and raises Closed events.
            lock (connections) opened = connections.ToArray();
            foreach (NetworkConnection connection in opened)
                CloseConnection(connection);
            lock (connections) connections.Clear();
        }

        protected void ListenerStateChange(NetworkListenerState _state)
        {
            // Setting the same state again neither logs nor raises an event. Only Listening and
            // Closed are logged.
            if (_state == state)
                return;
            state = _state;
            if (_state == NetworkListenerState.Listening)
                AddEventToLog(new NetworkEvent(NetworkEventType.ListenerOpened, string.Empty, "Ecoute démarrée", endPoint == null ? string.Empty : endPoint.ToString()));
            else if (_state == NetworkListenerState.Closed)
                AddEventToLog(new NetworkEvent(NetworkEventType.ListenerClosed, string.Empty, "Ecoute arrêtée", string.Empty));
            if (ListenerStateChanged != null)
                ListenerStateChanged(this, new NetworkListenerEventArgs(_state));
        }

        /// <summary>Whether a new connection is allowed; ConnectionOpened handlers may refuse it.</summary>
        protected virtual bool ListenerConnectionOpened(NetworkConnection _connection)
        {
            // Starts as allowed. The handlers share one args object, so each one sees what earlier
            // handlers set, and the last value decides.
            bool allow = true;
            DoListenerConnectionOpened(_connection, ref allow);
            return allow;
        }

        protected void DoListenerConnectionOpened(NetworkConnection _connection, ref bool _allow)
        {
            if (ConnectionOpened != null)
            {
                NetworkConnectionOpenedEventArgs e = new NetworkConnectionOpenedEventArgs(_connection, _allow);
                ConnectionOpened(this, e);
                _allow = e.Allow;
            }
        }

        public void DoEvents()
        {
            Thread.Sleep(1);
        }

        /// <summary>Closes the connections whose socket was lost and forgets the closed ones.</summary>
        protected void InternalDisconnect()
        {
            NetworkConnection[] current;
            lock (connections) current = connections.ToArray();
            foreach (NetworkConnection connection in current)
                if (!connection.Connected && connection.State != NetworkConnectionState.Closed)
                    connection.Close();
            lock (connections) connections.RemoveAll(c => c.State == NetworkConnectionState.Closed);
        }

        /// <summary>The connection of a socket, created with the next id the first time.</summary>
        protected NetworkConnection FindOrAddConnection(Socket _socket)
        {
            lock (connections)
            {
                // Connections are matched by socket instance. The forwarding handlers are attached
                // only when the connection is first created.
                NetworkConnection connection = connections.Find(c => c.Socket == _socket);
                if (connection == null)
                {
                    connection = new NetworkConnection(connectionCounter++, _socket);
                    connection.DataReceived += (sender, e) => { if (DataReceived != null) DataReceived(this, e); };
                    connection.DataSended += (sender, e) => { if (DataSended != null) DataSended(this, e); };
                    connection.StateChanged += (sender, e) => { if (ConnectionStateChanged != null) ConnectionStateChanged(this, e); };
                    connection.Closed += connection_Closed;
                    connections.Add(connection);
                }
                return connection;
            }
        }

        private void connection_Closed(object sender, NetworkConnectionEventArgs e)
        {
            AddEventToLog(new NetworkEvent(NetworkEventType.ConnectionClosed, e.Connection.RemoteIPAdress, "Connexion fermée", e.Connection.AbortException == null ? string.Empty : e.Connection.AbortException.Message));
            if (ConnectionClosed != null)
                ConnectionClosed(this, e);
        }

        /// <summary>A connection that could not be made, carrying the reason.</summary>
        protected NetworkConnection AddFailedConnection(string _address, Exception _exception)
        {
            // The failed connection takes an id but is not added to the connections list.
            AddEventToLog(new NetworkEvent(NetworkEventType.Exception, _address, _exception.Message, string.Empty));
            return new NetworkConnection(connectionCounter++, _address, _exception);
        }

        /// <summary>A client arrives: it is authorised or refused, then the next one is awaited.</summary>
        protected void AcceptCallback(IAsyncResult ar)
        {
            Socket server = (Socket)ar.AsyncState;
            try
            {
                // EndAccept completes the pending accept and gives the client socket, which gets a
                // new connection.
                NetworkConnection connection = FindOrAddConnection(server.EndAccept(ar));
                if (ListenerConnectionOpened(connection))
                {
                    AddEventToLog(new NetworkEvent(NetworkEventType.ConnectionOpened, connection.RemoteIPAdress, "Connexion acceptée", string.Empty));
                    connection.Send(new NetworkMessageConnectionAutorization());
                }
                else
                {
                    // The address is read from the socket for the refusal message. The peer is
                    // told of the refusal before the socket is closed.
                    string address = ((IPEndPoint)connection.Socket.RemoteEndPoint).Address.ToString();
                    AddEventToLog(new NetworkEvent(NetworkEventType.ConnectionRejected, connection.RemoteIPAdress, string.Format(Messages.Network.NetworkMessageForbiddenClient, address), string.Empty));
                    connection.Send(new NetworkMessageConnectionAbort(new NetworkException(string.Format(Messages.Network.NetworkMessageForbiddenClient, address))));
                    connection.Close();
                }
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (Exception ex)
            {
                // Any other error is only logged, and the next accept is still armed below.
                AddEventToLog(new NetworkEvent(NetworkEventType.Exception, string.Empty, ex.Message, ex.ToString()));
            }
            // The next client is awaited unless Close was requested. A failure to re-arm is
            // ignored.
            if (!closingNeeded)
                try { server.BeginAccept(new AsyncCallback(AcceptCallback), server); }
                catch { }
        }
    }
}
