/*
 * Server halves of the dialogs a client opens, one class per kind of request: method call, object
 * creation, object release, property read and property write. Each dialog answers the client with
 * NetworkMessageValue replies. It acknowledges its opening with true, acknowledges each
 * intermediate step with true, and finally replies with the result of the server work, or with the
 * exception that work raised. Calls with parameters go through ReceiveCall, which tracks the
 * header and the collected parameters in the dialog's own fields. A message of an unexpected kind
 * aborts the dialog through BadMessage.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Quatevia.ePMSI.Network
{
    /// <summary>
    /// Server side of a dialog opened by a client: accepts it, then answers each step the client
    /// dialog waits for.
    /// </summary>
    public class NetworkServerDialog : NetworkDialog
    {
        public NetworkServerDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
            : base(_dispatcher, _connexionId)
        {
            this.name = Messages.Dispatcher.NetworkServerDialogName;
        }

        protected NetworkServerDispatcher ServerDispatcher { get { return (NetworkServerDispatcher)this.Dispatcher; } }

        public override void Begin()
        {
            base.Begin();
            // Acknowledges the opening, so the client can send its first message.
            this.Reply(true);
        }

        protected void Reply(object _value)
        {
            this.Send(new NetworkMessageValue(_value));
        }

        /// <summary>Runs the server work and replies its result, or the exception it raised.</summary>
        protected void ReplyResult(Func<object> _work)
        {
            object result;
            try
            {
                // The exception is sent as the reply value instead of being thrown, so the client
                // receives it as the call's result.
                result = _work();
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps an exception thrown by the invoked member; the inner exception
                // is the one sent back.
                result = ex.InnerException;
            }
            catch (Exception ex)
            {
                result = ex;
            }
            this.Reply(result);
        }

        protected List<NetworkMessageValue> parameters = new List<NetworkMessageValue>();
        /// <summary>
        /// -1 means the header has not been accepted yet. While it stays -1, the next message is
        /// taken as a header again.
        /// </summary>
        private int parametersCount = -1;

        /// <summary>
        /// A call: its header first (acceptHeader answers a refusal itself and gives -1, else the
        /// number of parameters), then each parameter, each but the last acknowledged; the work runs
        /// once all are in and its result is the reply.
        /// </summary>
        protected void ReceiveCall(NetworkMessage _message, Func<NetworkMessage, int> _acceptHeader, Func<object> _work)
        {
            if (this.parametersCount < 0)
            {
                // A refusal leaves the count at -1, and acceptHeader has already replied false or
                // aborted.
                this.parametersCount = _acceptHeader(_message);
                if (this.parametersCount < 0)
                    return;
                this.Reply(true);
            }
            else if (_message is NetworkMessageValue)
            {
                this.parameters.Add((NetworkMessageValue)_message);
                // The last parameter gets no true reply; its reply is the result sent below.
                if (this.parameters.Count < this.parametersCount)
                    this.Reply(true);
            }
            else
            {
                this.BadMessage(_message, typeof(NetworkMessageValue));
                return;
            }
            // For example, a header announcing 2 parameters gets true, the first parameter gets
            // true, and the second gets the result. With 0 parameters, the header gets true and
            // the result follows at once.
            if (this.parameters.Count == this.parametersCount)
                this.ReplyResult(_work);
        }

        protected void BadMessage(NetworkMessage _message, Type _expected)
        {
            // Aborts with true as the second argument, unlike the dispatcher, which passes false
            // for End and Abort messages that come from the peer.
            this.Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, this.Name, _expected.Name, _message.GetType().Name)), true);
        }
    }

    /// <summary>Method call: header, then each parameter, then the returned value.</summary>
    public class NetworkServerMethodCallDialog : NetworkServerDialog
    {
        private NetworkMessageMethodHeader header;

        public NetworkServerMethodCallDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
            : base(_dispatcher, _connexionId)
        {
            this.name = Messages.Dispatcher.NetworkServerDialogMethodCallName;
        }

        public override void Receive(NetworkMessage _message)
        {
            this.ReceiveCall(_message, message =>
            {
                this.header = message as NetworkMessageMethodHeader;
                if (this.header == null)
                    this.BadMessage(message, typeof(NetworkMessageMethodHeader));
                else if (this.ServerDispatcher.FindMethod(this.ConnectionId, this.header) == null)
                    this.Reply(false);
                else
                    return this.header.ParametersTypes.ParametersCount;
                return -1;
            }, () => this.ServerDispatcher.CallMethod(this.ConnectionId, this.header, this.parameters));
        }
    }

    /// <summary>Object creation: type and constructor signature, then each argument, then the new object's id.</summary>
    public class NetworkServerObjectInstanciationDialog : NetworkServerDialog
    {
        private NetworkMessageObjectInstanciation instanciation;

        public NetworkServerObjectInstanciationDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
            : base(_dispatcher, _connexionId)
        {
            this.name = Messages.Dispatcher.NetworkServerDialogObjectInstanciationName;
        }

        public override void Receive(NetworkMessage _message)
        {
            this.ReceiveCall(_message, message =>
            {
                this.instanciation = message as NetworkMessageObjectInstanciation;
                if (this.instanciation == null)
                    this.BadMessage(message, typeof(NetworkMessageObjectInstanciation));
                else if (this.ServerDispatcher.FindConstructor(this.instanciation) == null)
                    this.Reply(false);
                else
                    return this.instanciation.ConstructorParametersTypes.ParametersCount;
                return -1;
            }, () => this.ServerDispatcher.InstanciateObject(this.ConnectionId, this.instanciation, this.parameters.ConvertAll(p => p.Value).ToArray()));
        }
    }

    /// <summary>Object release: the object to release, then the outcome.</summary>
    public class NetworkServerObjectReleaseDialog : NetworkServerDialog
    {
        public NetworkServerObjectReleaseDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
            : base(_dispatcher, _connexionId)
        {
        }

        public override void Receive(NetworkMessage _message)
        {
            NetworkMessageObjectRelease release = _message as NetworkMessageObjectRelease;
            if (release == null)
                this.BadMessage(_message, typeof(NetworkMessageObjectRelease));
            else
                this.ReplyResult(() => { this.ServerDispatcher.ReleaseObject(this.ConnectionId, release); return null; });
        }
    }

    /// <summary>Property read: the property's header, then its value.</summary>
    public class NetworkServerPropertyGetDialog : NetworkServerDialog
    {
        public NetworkServerPropertyGetDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
            : base(_dispatcher, _connexionId)
        {
        }

        public override void Receive(NetworkMessage _message)
        {
            NetworkMessagePropertyHeader header = _message as NetworkMessagePropertyHeader;
            if (header == null)
                this.BadMessage(_message, typeof(NetworkMessagePropertyHeader));
            else
                this.ReplyResult(() => this.ServerDispatcher.CallPropertyGet(this.ConnectionId, header.ObjectId, header).Value);
        }
    }

    /// <summary>Property write: the property's header, then the value to set, then the outcome.</summary>
    public class NetworkServerPropertySetDialog : NetworkServerDialog
    {
        private NetworkMessagePropertyHeader header;

        public NetworkServerPropertySetDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
            : base(_dispatcher, _connexionId)
        {
        }

        public override void Receive(NetworkMessage _message)
        {
            // A null header means this is the first message. A wrong first message leaves it null.
            if (this.header == null)
            {
                this.header = _message as NetworkMessagePropertyHeader;
                if (this.header == null)
                    this.BadMessage(_message, typeof(NetworkMessagePropertyHeader));
                else
                    this.Reply(true);
            }
            else if (!(_message is NetworkMessageValue))
                this.BadMessage(_message, typeof(NetworkMessageValue));
            else
                this.ReplyResult(() => { this.ServerDispatcher.CallPropertySet(this.ConnectionId, this.header.ObjectId, this.header, (NetworkMessageValue)_message); return null; });
        }
    }
}
