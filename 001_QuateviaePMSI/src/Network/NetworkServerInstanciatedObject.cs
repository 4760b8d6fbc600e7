/*
 * Pairs an object made on the server with its connection and its id; all three are fixed once
 * built.
 */
namespace Quatevia.ePMSI.Network
{
    /// <summary>An object created on the server for a client connection (owner 0: shared).</summary>
    public class NetworkServerInstanciatedObject
    {
        private int connectionId;
        private int objectId;
        private object instanciatedObject;

        /// <summary>
        /// Takes the values as given, without checks; nothing but this constructor writes the
        /// fields.
        /// </summary>
        public NetworkServerInstanciatedObject(int _connectionId, int _objectId, object _instanciatedObject)
        {
            this.connectionId = _connectionId;
            this.objectId = _objectId;
            this.instanciatedObject = _instanciatedObject;
        }

        public int ConnectionId { get { return this.connectionId; } }
        public int ObjectId { get { return this.objectId; } }
        public object InstanciatedObject { get { return this.instanciatedObject; } }
    }
}
