/*
 * Defines the serializable messages peers exchange: connection control, a two-step key exchange,
 * file transfer in blocks, dialog ends and acknowledged packets. Each type follows one pattern:
 * CreateFields declares named fields with their defaults, the typed constructor fills them through
 * FieldByName, and read-only properties cast them back. The constructor taking SerializationInfo
 * and StreamingContext is the one used when a message is rebuilt from received data, and it hands
 * everything to the base class. The field names are plain strings, so a name used in CreateFields,
 * a constructor and a property must match exactly.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace Quatevia.ePMSI.Network
{
    /// <summary>A value sent through the network: a parameter, a reply, a result or an exception.</summary>
    [Serializable]
    public class NetworkMessageValue : NetworkMessage
    {
        /// <summary>
        /// One untyped field, so any serializable object, null included, can be carried; receivers
        /// must cast it themselves.
        /// </summary>
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("Value", null));
        }
        public NetworkMessageValue(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageValue(object _value)
            : base("NetworkMessageValue", Messages.Network.NetworkMessageValueDescription)
        {
            Value = _value;
        }
        /// <summary>
        /// Unlike the other messages, the payload can be changed after construction; both accessors
        /// go through the named field, not a backing member.
        /// </summary>
        public object Value
        {
            get { return FieldByName("Value").Value; }
            set { FieldByName("Value").Value = value; }
        }
    }

    /// <summary>A numbered envelope whose receipt the peer acknowledges (file transfers).</summary>
    [Serializable]
    public class NetworkPacket : NetworkMessage
    {
        /// <summary>
        /// Shared by every NetworkPacket in the process, not kept per connection, so ids stay
        /// distinct across all peers this process talks to until the counter wraps.
        /// </summary>
        private static int lastId;

        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("Id", 0));
            Fields.Add(new NetworkMessageField("Content", null));
        }
        public NetworkPacket(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkPacket(ISerializable _content)
            : base("NetworkPacket", Messages.Network.NetworkMessageValueDescription)
        {
            // Interlocked.Increment gives concurrent constructions distinct ids; the first packet
            // gets 1, and after int.MaxValue the counter wraps to int.MinValue.
            FieldByName("Id").Value = Interlocked.Increment(ref lastId);
            FieldByName("Content").Value = _content;
        }
        /// <summary>
        /// Cast to int: a received Id field holding anything else throws InvalidCastException on
        /// read.
        /// </summary>
        public int Id { get { return (int)FieldByName("Id").Value; } }
        /// <summary>
        /// Exposed as object although the constructor only accepts ISerializable, since the field
        /// itself is untyped.
        /// </summary>
        public object Content { get { return FieldByName("Content").Value; } }
    }

    /// <summary>Receipt of a NetworkPacket.</summary>
    [Serializable]
    public class NetworkPacketAcknowledgment : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Only the Id travels back; the sender matches it against the Id of the NetworkPacket
            // it sent to learn which one arrived.
            Fields.Add(new NetworkMessageField("Id", 0));
        }
        public NetworkPacketAcknowledgment(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkPacketAcknowledgment(int _id)
            : base("NetworkPacketAcknowledgment", Messages.Network.NetworkMessageValueDescription)
        {
            FieldByName("Id").Value = _id;
        }
        public int Id { get { return (int)FieldByName("Id").Value; } }
    }

    /// <summary>The server accepts the connection.</summary>
    [Serializable]
    public class NetworkMessageConnectionAutorization : NetworkMessage
    {
        public NetworkMessageConnectionAutorization(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Carries no fields of its own: the message type alone says the server accepted.
        /// </summary>
        public NetworkMessageConnectionAutorization()
            : base("NetworkMessageConnectionAutorization", Messages.Network.NetworkMessageConnectionAutorizationDescription) { }
    }

    /// <summary>The peer refuses or breaks the connection, for the reason it gives.</summary>
    [Serializable]
    public class NetworkMessageConnectionAbort : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Holds the reason as an Exception object, so the exception type and its message
            // travel with the abort; null is allowed and reads back as null.
            Fields.Add(new NetworkMessageField("Exception", null));
        }
        public NetworkMessageConnectionAbort(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageConnectionAbort(Exception _exception)
            : base("NetworkMessageConnectionAbort", Messages.Network.NetworkMessageConnectionAbortDescription)
        {
            FieldByName("Exception").Value = _exception;
        }
        public Exception Exception { get { return (Exception)FieldByName("Exception").Value; } }
    }

    /// <summary>The peer ends the connection normally.</summary>
    [Serializable]
    public class NetworkMessageConnectionShutdown : NetworkMessage
    {
        public NetworkMessageConnectionShutdown(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>
        /// No fields: unlike NetworkMessageConnectionAbort, no reason is given.
        /// </summary>
        public NetworkMessageConnectionShutdown()
            : base("NetworkMessageConnectionShutdown", Messages.Network.NetworkMessageConnectionShutdownDescription) { }
    }

    /// <summary>First step of the key exchange: the exchange key, encrypted with the master key.</summary>
    [Serializable]
    public class NetworkMessageCryptographyFirstKey : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Carried as a string, not bytes; the constructor stores whatever text it is given
            // without checking it.
            Fields.Add(new NetworkMessageField("CryptographyKey", string.Empty));
        }
        public NetworkMessageCryptographyFirstKey(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageCryptographyFirstKey(string _cryptographyKey)
            : base("NetworkMessageCryptographyFirstKey", Messages.Network.NetworkMessageCryptographyDescription)
        {
            FieldByName("CryptographyKey").Value = _cryptographyKey;
        }
        public string CryptographyKey { get { return (string)FieldByName("CryptographyKey").Value; } }
    }

    /// <summary>Second step of the key exchange: the transmission key, encrypted with the exchange key.</summary>
    [Serializable]
    public class NetworkMessageCryptographySecondKey : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Same field name as in the first step; the two steps are told apart only by the
            // message type.
            Fields.Add(new NetworkMessageField("CryptographyKey", string.Empty));
        }
        public NetworkMessageCryptographySecondKey(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageCryptographySecondKey(string _cryptographyKey)
            : base("NetworkMessageCryptographySecondKey", Messages.Network.NetworkMessageCryptographyDescription)
        {
            FieldByName("CryptographyKey").Value = _cryptographyKey;
        }
        public string CryptographyKey { get { return (string)FieldByName("CryptographyKey").Value; } }
    }

    /// <summary>Start of a file transfer.</summary>
    [Serializable]
    public class NetworkMessageFileSendBegin : NetworkMessage
    {
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("SourceFilePath", string.Empty));
            // IsMessage defaults to false, so the bool cast in the property never meets a null
            // field.
            Fields.Add(new NetworkMessageField("IsMessage", false));
        }
        public NetworkMessageFileSendBegin(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageFileSendBegin(string _sourceFilePath, bool _isMessage)
            : base("NetworkMessageFileSendBegin", Messages.Network.NetworkMessageFileSendBeginDescription)
        {
            // Only the source path is sent here; the contents follow in NetworkMessageFileSend
            // blocks until NetworkMessageFileSendEnd.
            FieldByName("SourceFilePath").Value = _sourceFilePath;
            FieldByName("IsMessage").Value = _isMessage;
        }
        public string SourceFilePath { get { return (string)FieldByName("SourceFilePath").Value; } }
        public bool IsMessage { get { return (bool)FieldByName("IsMessage").Value; } }
    }

    /// <summary>A block of a file transfer.</summary>
    [Serializable]
    public class NetworkMessageFileSend : NetworkMessage
    {
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("Buffer", null));
            // The length travels beside the array so a block can say how many of its bytes count,
            // for example BufferLength 1000 in a 4096-byte Buffer.
            Fields.Add(new NetworkMessageField("BufferLength", 0));
        }
        public NetworkMessageFileSend(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageFileSend(byte[] _buffer, int _length)
            : base("NetworkMessageFileSend", Messages.Network.NetworkMessageFileSendDescription)
        {
            FieldByName("Buffer").Value = _buffer;
            // Neither value is checked against the other here; the array is stored as passed.
            FieldByName("BufferLength").Value = _length;
        }
        public byte[] Buffer { get { return (byte[])FieldByName("Buffer").Value; } }
        public int BufferLength { get { return (int)FieldByName("BufferLength").Value; } }
    }

    /// <summary>End of a file transfer.</summary>
    [Serializable]
    public class NetworkMessageFileSendEnd : NetworkMessage
    {
        public NetworkMessageFileSendEnd(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>
        /// No fields: the end of the transfer is signalled by the message type alone, with no size
        /// or checksum.
        /// </summary>
        public NetworkMessageFileSendEnd()
            : base("NetworkMessageFileSendEnd", Messages.Network.NetworkMessageFileSendEndDescription) { }
    }

    /// <summary>Normal end of a dialog, with its result.</summary>
    [Serializable]
    public class NetworkMessageDialogEnd : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Result is untyped, so any serializable value or null can end a dialog; the receiver
            // casts it.
            Fields.Add(new NetworkMessageField("Result", null));
        }
        public NetworkMessageDialogEnd(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageDialogEnd(object _result)
            : base("NetworkMessageDialogEnd", Messages.Network.NetworkMessageDialogEndDescription)
        {
            FieldByName("Result").Value = _result;
        }
        public object Result { get { return FieldByName("Result").Value; } }
    }

    /// <summary>A dialog given up, for the reason it gives.</summary>
    [Serializable]
    public class NetworkMessageDialogAbort : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Same shape as NetworkMessageConnectionAbort, but it ends one dialog rather than the
            // connection.
            Fields.Add(new NetworkMessageField("Exception", null));
        }
        public NetworkMessageDialogAbort(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageDialogAbort(Exception _exception)
            : base("NetworkMessageDialogAbort", Messages.Network.NetworkMessageDialogAbortDescription)
        {
            FieldByName("Exception").Value = _exception;
        }
        public Exception Exception { get { return (Exception)FieldByName("Exception").Value; } }
    }

    /// <summary>Signature of a property of a server object.</summary>
    [Serializable]
    public class NetworkMessagePropertyHeader : NetworkMessage
    {
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("ObjectId", 0));
            Fields.Add(new NetworkMessageField("PropertyName", string.Empty));
            Fields.Add(new NetworkMessageField("PropertyType", null));
        }
        /// <summary>
        /// Only the deserialization constructor exists, so instances of this class come from
        /// received data; its three fields are read-only here.
        /// </summary>
        public NetworkMessagePropertyHeader(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public int ObjectId { get { return (int)FieldByName("ObjectId").Value; } }
        public string PropertyName { get { return (string)FieldByName("PropertyName").Value; } }
        /// <summary>
        /// PropertyType is a System.Type, so the type itself is serialized; a null field reads back
        /// as null.
        /// </summary>
        public Type PropertyType { get { return (Type)FieldByName("PropertyType").Value; } }
    }
}
