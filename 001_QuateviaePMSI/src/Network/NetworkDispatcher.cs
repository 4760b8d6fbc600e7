/*
 * Routes what a listener receives on each connection to the dialogs open on that connection. A
 * DialogBegin message makes the subclass build a dialog through CreateDialog, which OpenDialog
 * records and begins. Later messages on that connection go to its first running dialog: End and
 * Abort messages finish it, and other messages are passed to its Receive. The dialogs list is
 * shared by the receiving path, OpenDialog and the connection-closed handler, so each of them
 * locks it. A subclass must assign listener before Listen, Close, Send or State are used.
 */
using System.Collections.Generic;

namespace Quatevia.ePMSI.Network
{
    /// <summary>
    /// Base of the client and server dispatchers: routes what a listener receives to the dialogs
    /// running on each connection.
    /// </summary>
    public abstract class NetworkDispatcher
    {
        /// <summary>
        /// Assigned by the subclass; every listener call below goes through it.
        /// </summary>
        protected NetworkListener listener;
        private List<NetworkDialog> dialogs = new List<NetworkDialog>();
        private bool freeClosedDialogs = true;

        public NetworkListener Listener { get { return listener; } }
        public NetworkListenerState State { get { return listener.State; } }
        public List<NetworkDialog> Dialogs { get { return dialogs; } }
        /// <summary>Whether ended dialogs leave the Dialogs list.</summary>
        public bool FreeClosedDialogs { get { return freeClosedDialogs; } set { freeClosedDialogs = value; } }

        /// <summary>
        /// May return null to ignore a DialogBegin message, which then stays unhandled.
        /// </summary>
        protected abstract NetworkDialog CreateDialog(int _connectionId, int _dialogType);

        public void Listen()
        {
            listener.Listen();
        }

        public void Listen(string _address, int _port)
        {
            listener.Listen(_address, _port);
        }

        public void Close()
        {
            listener.Close();
        }

        /// <summary>Hands the message to the connection as it is.</summary>
        public void Send(int _connectionId, NetworkMessage _message)
        {
            listener.Send(_connectionId, _message);
        }

        public void OpenDialog(NetworkDialog _dialog)
        {
            // The connection must exist and still be connected, or the dialog is refused before it
            // is added to the list.
            NetworkConnection connection = listener.ConnectionById(_dialog.ConnectionId);
            if (connection == null)
                throw new DispatcherException(string.Format(Messages.Dispatcher.DispatcherDialogOnUnknownConnection, _dialog.ConnectionId));
            if (!connection.Connected)
                throw new DispatcherException(string.Format(Messages.Dispatcher.DispatcherDialogOnClosedConnection, _dialog.ConnectionId));
            // When reached from listener_DataReceived this lock is already held by the same
            // thread, and Monitor allows that.
            lock (dialogs)
            {
                dialogs.Add(_dialog);
                _dialog.Begin();
            }
        }

        /// <summary>
        /// Callers hold the dialogs lock. When several dialogs run on one connection, the first one
        /// in list order gets the messages.
        /// </summary>
        private NetworkDialog RunningDialog(int _connectionId)
        {
            return dialogs.Find(d => d.ConnectionId == _connectionId && d.State == NetworkDialogState.Running);
        }

        protected void listener_DataReceived(object sender, NetworkDataReceivedEventArgs e)
        {
            int connectionId = e.Connection.Id;
            lock (dialogs)
            {
                NetworkDialog running = RunningDialog(connectionId);
                // A begin message is tested before the running check, so it opens a new dialog
                // even while another one runs on the connection.
                if (e.Data is NetworkMessageDialogBegin)
                {
                    NetworkDialog dialog = CreateDialog(connectionId, ((NetworkMessageDialogBegin)e.Data).DialogType);
                    if (dialog == null)
                        return;
                    OpenDialog(dialog);
                }
                else if (running == null)
                    return;
                else if (e.Data is NetworkMessageDialogEnd)
                    running.End(((NetworkMessageDialogEnd)e.Data).Result, false);
                else if (e.Data is NetworkMessageDialogAbort)
                    running.Abort(((NetworkMessageDialogAbort)e.Data).Exception, false);
                else if (e.Data is NetworkMessage)
                    running.Receive((NetworkMessage)e.Data);
                else
                    return;
                // Reached only by the branches that used the data; the early returns leave it
                // unhandled.
                e.Handled = true;
            }
        }

        protected void listener_ConnectionOpened(object sender, NetworkConnectionOpenedEventArgs e)
        {
        }

        /// <summary>The dialogs still running on a closed connection are aborted.</summary>
        protected virtual void listener_ConnectionClosed(object sender, NetworkConnectionEventArgs e)
        {
            // FindAll builds a separate list, so the loop does not enumerate dialogs itself. Each
            // running dialog is aborted with the connection's own abort exception, or with a
            // generic dispatcher exception when the connection has none.
            lock (dialogs)
                foreach (NetworkDialog dialog in dialogs.FindAll(d => d.ConnectionId == e.Connection.Id && d.State == NetworkDialogState.Running))
                    dialog.Abort(e.Connection.AbortException ?? new DispatcherException(Messages.Dispatcher.NetworkDialogAbortForConnectionClose), false);
        }

        protected void listener_ListenerStateChanged(object sender, NetworkListenerEventArgs e)
        {
        }

        protected void listener_ConnectionStateChanged(object sender, NetworkConnectionEventArgs e)
        {
        }

        protected void listener_DataSended(object sender, NetworkDataSendedEventArgs e)
        {
        }
    }
}
