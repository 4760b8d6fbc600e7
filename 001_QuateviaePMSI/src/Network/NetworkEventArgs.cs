using System;

namespace Quatevia.ePMSI.Network
{
    /// <summary>Arguments of the connection events: the connection concerned.</summary>
    public class NetworkConnectionEventArgs : EventArgs
    {
        private NetworkConnection connection;

        public NetworkConnectionEventArgs(NetworkConnection _connection)
        {
            this.connection = _connection;
        }

        public NetworkConnection Connection { get { return this.connection; } }
    }

    /// <summary>A new connection; a handler may refuse it by setting Allow to false.</summary>
    public class NetworkConnectionOpenedEventArgs : NetworkConnectionEventArgs
    {
        private bool allow;

        public NetworkConnectionOpenedEventArgs(NetworkConnection _connection, bool _allow)
            : base(_connection)
        {
            this.allow = _allow;
        }

        public bool Allow { get { return this.allow; } set { this.allow = value; } }
    }

    /// <summary>Data received on a connection; a handler that uses it sets Handled.</summary>
    public class NetworkDataReceivedEventArgs : NetworkConnectionEventArgs
    {
        private object data;
        private bool handled;

        public NetworkDataReceivedEventArgs(NetworkConnection _connection, object _data)
            : base(_connection)
        {
            this.data = _data;
        }

        public object Data { get { return this.data; } }
        public bool Handled { get { return this.handled; } set { this.handled = value; } }
    }

    /// <summary>Data about to be sent on a connection; a handler may hold it back by setting Allow to false.</summary>
    public class NetworkDataSendedEventArgs : NetworkConnectionEventArgs
    {
        private object data;
        private bool allow = true;

        public NetworkDataSendedEventArgs(NetworkConnection _connection, object _data)
            : base(_connection)
        {
            this.data = _data;
        }

        public object Data { get { return this.data; } }
        public bool Allow { get { return this.allow; } set { this.allow = value; } }
    }

    /// <summary>A change of the listener's state.</summary>
    public class NetworkListenerEventArgs : EventArgs
    {
        private NetworkListenerState state;

        public NetworkListenerEventArgs(NetworkListenerState _state)
        {
            this.state = _state;
        }

        public NetworkListenerState State { get { return this.state; } }
    }

    /// <summary>An event written to the listener's log.</summary>
    public class NetworkListenerLogEventArgs : EventArgs
    {
        private NetworkEvent networkEvent;

        public NetworkListenerLogEventArgs(NetworkEvent _networkEvent)
        {
            this.networkEvent = _networkEvent;
        }

        public NetworkEvent NetworkEvent { get { return this.networkEvent; } }
    }

    /// <summary>
    /// A client asks for an object: a handler may refuse (Allow false), hand a ready instance
    /// (InstanciatedObject) or change the type to create (ObjectType).
    /// </summary>
    public class NetworkObjectInstantiationEventArgs : NetworkConnectionEventArgs
    {
        private string typeName;
        private Type objectType;
        private object instanciatedObject;
        private bool allow = true;

        public NetworkObjectInstantiationEventArgs(NetworkConnection _connection, string _typeName, Type _objectType)
            : base(_connection)
        {
            this.typeName = _typeName;
            this.objectType = _objectType;
        }

        public string TypeName { get { return this.typeName; } }
        public Type ObjectType { get { return this.objectType; } set { this.objectType = value; } }
        public object InstanciatedObject { get { return this.instanciatedObject; } set { this.instanciatedObject = value; } }
        public bool Allow { get { return this.allow; } set { this.allow = value; } }
    }

    /// <summary>An object created for a client is about to be released.</summary>
    public class NetworkObjectReleaseEventArgs : NetworkConnectionEventArgs
    {
        private object releasedObject;

        public NetworkObjectReleaseEventArgs(NetworkConnection _connection, object _releasedObject)
            : base(_connection)
        {
            this.releasedObject = _releasedObject;
        }

        public object ReleasedObject { get { return this.releasedObject; } }
    }
}
