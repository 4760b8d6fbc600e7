/*
 * Wraps one connected socket as a two-way object channel. Objects are serialized with
 * BinaryFormatter and written to the socket, optionally through a negotiated transmission key, and
 * the asynchronous receive callback reassembles, deserializes and queues what arrives. Send leads
 * to InternalSend, which lets DataSended handlers veto, streams FileInfo payloads as begin, chunk
 * and end messages, and for numbered packets waits for the peer's acknowledgment. ReadCallback
 * handles acknowledgments, key exchange and file chunks itself and queues every other object for
 * InternalReceive, which raises DataReceived; an object no handler accepts aborts the connection.
 * Close and Abort release the socket and set the Closed state, after which Connected is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Quatevia.ePMSI.Tools;

namespace Quatevia.ePMSI.Network
{
    /// <summary>
    /// One end of a connection; both peers run this same class, so every protocol message it sends
    /// is also handled by its own ReadCallback on the other side.
    /// </summary>
    public class NetworkConnection : IDisposable
    {
        private int id;
        private Socket socket;
        private string remoteIPAdress;
        private byte[] receptionBuffer;
        /// <summary>
        /// Output area for encryption on the sending side; it is only written under socketLock, and
        /// it has the same size as the reception buffer.
        /// </summary>
        private byte[] cryptBuffer;
        private readonly object socketLock = new object();
        /// <summary>
        /// Trailing received bytes that do not fill a whole encrypted block, kept for the next
        /// read.
        /// </summary>
        private byte[] pendingCipher = new byte[0];
        /// <summary>
        /// Decrypted bytes of a message whose end has not arrived yet, put in front of the next
        /// read.
        /// </summary>
        private byte[] pendingData = new byte[0];
        /// <summary>
        /// Data that could not go out: not connected, vetoed by a DataSended handler, or failed
        /// with an exception.
        /// </summary>
        protected List<ISerializable> unsendedQueue;
        protected List<ISerializable> sendedQueue;
        protected NetworkConnectionState state;
        /// <summary>
        /// Only read by GetDataToSend when it is given null; nothing in this class adds to it.
        /// </summary>
        protected List<ISerializable> sendQueue;
        /// <summary>
        /// Objects handed over by the receive callback and waiting for InternalReceive; always
        /// accessed under its own lock.
        /// </summary>
        protected List<object> receptionQueue;
        protected List<object> receivedQueue;
        protected bool closing;
        protected bool autorized;
        protected Exception abortException;
        protected bool sending;
        protected bool sendingFile;
        protected bool waitingAsyncSendEnd;
        /// <summary>
        /// Id of the most recent acknowledgment received; InternalSend waits until it reaches the
        /// id of the packet just sent.
        /// </summary>
        private int lastAcknowledgedId;
        private bool receivingFile;
        private bool receivingFileIsMessage;
        private string receivingSourceFilePath;
        private string receivingFilePath;
        private FileStream receivingFileStream;
        private List<string> uploadedFiles;
        /// <summary>
        /// Shared by all connections and built once from a public key constant; it only wraps the
        /// exchange key during the handshake.
        /// </summary>
        internal static RSA masterRsa;
        /// <summary>
        /// Temporary key that only carries the transmission key between the peers.
        /// </summary>
        private RSA exchangeRsa;
        /// <summary>
        /// While null, bytes travel unencrypted; once set, every send and every read passes through
        /// it.
        /// </summary>
        private RSA transmissionRsa;

        static NetworkConnection()
        {
            masterRsa = new RSA(Constants.Cryptography.PublicCryptographyKey);
        }
        /// <summary>
        /// Returns the argument, or when it is null the first entry of sendQueue without removing
        /// it; the result is null when both are empty.
        /// </summary>
        protected ISerializable GetDataToSend(ISerializable _dataToSend)
        {
          ISerializable serializable = null;
          if (_dataToSend == null)
          {
            if (this.sendQueue.Count > 0)
              serializable = this.sendQueue[0];
          }
          else
            serializable = _dataToSend;
          return serializable;
        }
        /// <summary>
        /// Sends one object and never throws for a failed send: failures end up in unsendedQueue.
        /// It is reentrant while a file is streamed and blocks on acknowledgments for numbered
        /// packets.
        /// </summary>
        protected virtual void InternalSend(ISerializable _dataToSend)
        {
            // Waits for another send to finish; while a file is being sent the nested chunk sends
            // must pass, because the outer file send still holds the sending flag.
            while (!this.sendingFile && this.sending && this.Connected)
                this.DoEvents();
            // Nested sends during a file leave the flag alone so that only the outer call releases
            // it.
            if (!this.sendingFile)
                this.sending = true;
            try
            {
                _dataToSend = this.GetDataToSend(_dataToSend);
                if (_dataToSend == null)
                    return;
                // A closed connection parks the data instead of throwing, unlike Send.
                if (!this.Connected)
                {
                    this.unsendedQueue.Add(_dataToSend);
                    return;
                }
                // The previous state is kept so that Sending is only shown for the duration of
                // this call.
                NetworkConnectionState state = this.State;
                try
                {
                    try
                    {
                        this.ConnectionStateChange(NetworkConnectionState.Sending);
                        // A DataSended handler can refuse the data by setting Allow to false; with
                        // no handler the data is always sent.
                        if (this.ConnectionDataSended(_dataToSend))
                        {
                            FileInfo fileInfo = null;
                            bool isMessage = false;
                            // A bare FileInfo is delivered as a FileInfo; one wrapped in
                            // NetworkMessageValue is rewrapped by the receiver, which is what
                            // isMessage carries across.
                            if (_dataToSend is FileInfo)
                                fileInfo = _dataToSend as FileInfo;
                            else if (_dataToSend is NetworkMessageValue && (_dataToSend as NetworkMessageValue).Value is FileInfo)
                            {
                                fileInfo = (_dataToSend as NetworkMessageValue).Value as FileInfo;
                                isMessage = true;
                            }
                            if (fileInfo != null)
                            {
                                // A missing or locked file throws here and the FileInfo lands in
                                // unsendedQueue through the outer catch.
                                using (FileStream fileStream = File.OpenRead(fileInfo.FullName))
                                {
                                    // Set before the first nested send so that its wait loop at
                                    // the top lets it through.
                                    this.sendingFile = true;
                                    try
                                    {
                                        byte[] buffer = new byte[Constants.FileTransfertBufferSize];
                                        int length = 0;
                                        // Each part is a NetworkPacket, so when its Id is positive
                                        // the nested call waits for the acknowledgment before the
                                        // next chunk is read. A file of 2.5 buffer sizes gives a
                                        // begin message, three chunks (the last one half full) and
                                        // an end message; an empty file gives no chunk, which the
                                        // receiver rejects at the end.
                                        this.InternalSend(new NetworkPacket(new NetworkMessageFileSendBegin(fileInfo.FullName, isMessage)));
                                        while ((length = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                                            this.InternalSend(new NetworkPacket(new NetworkMessageFileSend(buffer, length)));
                                        this.InternalSend(new NetworkPacket(new NetworkMessageFileSendEnd()));
                                    }
                                    finally
                                    {
                                        this.sendingFile = false;
                                    }
                                }
                            }
                            else
                            {
                                // Only NetworkPacket ids above zero wait for an acknowledgment;
                                // other objects are written and left.
                                int packetId = _dataToSend is NetworkPacket ? ((NetworkPacket)_dataToSend).Id : 0;
                                MemoryStream memoryStream = new MemoryStream();
                                new BinaryFormatter().Serialize(memoryStream, _dataToSend);
                                byte[] serialized = memoryStream.ToArray();
                                memoryStream.Close();
                                byte[] sendBuffer;
                                int size;
                                lock (this.socketLock) // during a file the receive callback's acknowledgments are written beside it
                                {
                                // Without a transmission key the serialized bytes go out
                                // unchanged.
                                if (this.transmissionRsa == null)
                                {
                                    sendBuffer = serialized;
                                    size = serialized.Length;
                                }
                                else
                                {
                                    sendBuffer = this.cryptBuffer;
                                    // Encrypt fills cryptBuffer and returns how many bytes of it
                                    // to send.
                                    size = this.transmissionRsa.Encrypt(serialized, 0, serialized.Length, this.cryptBuffer);
                                }
                                this.socket.Send(sendBuffer, size, SocketFlags.None);
                                }
                                if (packetId > 0)
                                {
                                    // ReadCallback sets lastAcknowledgedId from another thread;
                                    // meanwhile queued received objects are handed to handlers on
                                    // this sending thread. The loop also ends when the connection
                                    // drops.
                                    while (this.Connected && this.lastAcknowledgedId < packetId)
                                    {
                                        this.DoEvents();
                                        this.InternalReceive();
                                    }
                                }
                            }
                            // Files are recorded here by their FileInfo once all chunks are out.
                            this.sendedQueue.Add(_dataToSend);
                        }
                        else
                            this.unsendedQueue.Add(_dataToSend);
                    }
                    finally
                    {
                        // Restores the earlier state; StateChanged is raised only when that
                        // differs from Sending.
                        this.ConnectionStateChange(state);
                    }
                }
                catch
                {
                    // Any exception, including socket errors, is swallowed and the data parked.
                    this.unsendedQueue.Add(_dataToSend);
                }
            }
            finally
            {
                // The outer call of a file send, or any plain send, releases the flag for the next
                // waiting sender.
                if (!this.sendingFile)
                    this.sending = false;
            }
        }
        /// <summary>
        /// Completion callback for BeginReceive; each run handles one read and then starts the next
        /// one in its finally block.
        /// </summary>
        protected void ReadCallback(IAsyncResult ar)
        {
            // On a closed connection the read is not rearmed, which ends the receive cycle.
            if (!this.Connected)
                return;
            try
            {
                object _data = null;
                List<object> received = new List<object>();
                int length;
                try
                {
                    // Zero bytes means the peer closed; after Close, Connected is false and the
                    // finally block does not rearm.
                    length = this.socket.EndReceive(ar);
                    if (length == 0)
                    {
                        this.Close();
                        return;
                    }
                }
                catch
                {
                    // A failing EndReceive counts as an empty read: nothing is processed, but
                    // reading is rearmed if still connected.
                    length = 0;
                }
                if (length <= 0 && _data == null)
                    return;
                if (_data == null)
                {
                    lock (this.ReceptionBuffer)
                    {
                        byte[] buffer = null;
                        if (this.transmissionRsa == null)
                        {
                            buffer = this.ReceptionBuffer;
                        }
                        else
                        {
                            // A read may end inside an encrypted block: that block waits for the next read.
                            byte[] cipher = NetworkConnection.Join(this.pendingCipher, this.ReceptionBuffer, length);
                            // Only whole blocks are decrypted. With a block size of 128, 20
                            // pending bytes and a 300-byte read make 320; 256 are decrypted and 64
                            // wait.
                            int whole = cipher.Length - cipher.Length % this.transmissionRsa.EncryptedBlockSize;
                            this.pendingCipher = Library.GetByteArrayRange(cipher, whole, cipher.Length - whole);
                            // Its own buffer: cryptBuffer belongs to the sending thread.
                            buffer = new byte[whole];
                            // From here length is the decrypted byte count, not the received one.
                            length = this.transmissionRsa.Decrypt(cipher, 0, whole, buffer);
                        }
                        // A message may span several reads, and several messages may come in one read.
                        buffer = NetworkConnection.Join(this.pendingData, buffer, length);
                        length = buffer.Length;
                        // The formatter reads one object per call, so the loop below takes every
                        // back-to-back message in the joined bytes.
                        MemoryStream memoryStream = new MemoryStream(buffer, 0, length, false);
                        BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new NetworkSerializationBinder() };
                        long messageStart = 0;
                        try
                        {
                            while (memoryStream.Position < length)
                            {
                                // Start of the object being read, so that an incomplete one can be
                                // kept from its first byte.
                                messageStart = memoryStream.Position;
                                received.Add(binaryFormatter.Deserialize(memoryStream));
                            }
                            // Every byte was consumed, so nothing is carried to the next read.
                            this.pendingData = new byte[0];
                        }
                        catch (Exception ex)
                        {
                            // Running out of bytes at the very end means the last message is cut
                            // off. With 500 bytes where the first message ends at 300, the 200
                            // bytes from 300 are kept and the first message is still handled.
                            if (memoryStream.Position == length)
                                this.pendingData = Library.GetByteArrayRange(buffer, (int)messageStart, length - (int)messageStart);
                            else
                            {
                            // A failure before the end is reported to the peer, and the whole
                            // read, including objects already read, is dropped; the finally block
                            // still rearms reading.
                            this.Send(new NetworkMessageValue(new NetworkException(length.ToString() + cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(10872) + string.Format(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(10904), ex.Message), ex)));
                            return;
                            }
                        }
                        memoryStream.Close();
                    }
                }
                // Objects are handled in arrival order.
                foreach (object receivedData in received)
                {
                _data = receivedData;
                if (_data is NetworkPacketAcknowledgment)
                {
                    // An acknowledgment only releases the waiting sender; it is neither queued nor
                    // acknowledged.
                    this.lastAcknowledgedId = (_data as NetworkPacketAcknowledgment).Id;
                }
                else
                {
                    int packetId = 0;
                    RSA rsa = null;
                    // The packet is unwrapped and its id acknowledged in the finally block after
                    // the content is handled.
                    if (_data is NetworkPacket)
                    {
                      NetworkPacket networkPacket = _data as NetworkPacket;
                      packetId = networkPacket.Id;
                      _data = networkPacket.Content;
                    }
                    try
                    {
                        // Authorization only sets the flag; it is never queued for handlers.
                        if (_data is NetworkMessageConnectionAutorization)
                          this.autorized = true;
                        else if (_data is NetworkMessageCryptographyFirstKey)
                        {
                            // Answering side of the handshake: the exchange key is recovered with
                            // the shared key, a fresh key is made, and its public part goes back
                            // wrapped in the exchange key.
                            this.exchangeRsa = new RSA(NetworkConnection.masterRsa.Decrypt(((NetworkMessageCryptographyFirstKey)_data).CryptographyKey));
                            rsa = new RSA();
                            // This reply still goes out under the old key, since the new one is
                            // only installed in the finally block.
                            this.InternalSend(new NetworkMessageCryptographySecondKey(this.exchangeRsa.Encrypt(rsa.PublicKey)));
                        }
                        else if (_data is NetworkMessageCryptographySecondKey)
                        {
                          // Accepted only by the side that started the exchange through
                          // EncryptTransmission.
                          if (this.exchangeRsa != null)
                          {
                            string rsaKey = this.exchangeRsa.Decrypt(((NetworkMessageCryptographySecondKey)_data).CryptographyKey);
                            // Installing this key in the finally block is what ends the wait loop
                            // in the EncryptTransmission setter.
                            rsa = new RSA(rsaKey);
                          }
                        }
                        else if (_data is NetworkMessageFileSendBegin)
                          this.BeginReceiveFile((_data as NetworkMessageFileSendBegin).SourceFilePath, (_data as NetworkMessageFileSendBegin).IsMessage);
                        else if (_data is NetworkMessageFileSendEnd)
                        {
                          // Throws NetworkException when no chunk arrived or closing the file
                          // fails; the catch below sends it to the peer.
                          FileInfo receivedFile = new FileInfo(this.EndReceiveFile());
                          if (this.receivingFileIsMessage)
                            this.AssigneReceivedData(new NetworkMessageValue(receivedFile));
                          else
                            this.AssigneReceivedData(receivedFile);
                        }
                        else if (_data is NetworkMessageFileSend)
                          this.ReceiveFile((_data as NetworkMessageFileSend).Buffer, (_data as NetworkMessageFileSend).BufferLength);
                        else
                          this.AssigneReceivedData(_data);
                    }
                    catch (NetworkException ex) when (this.Connected)
                    {
                        // A file message that cannot be handled (a file end with no data, a write that fails)
                        // goes back to the peer as the deserialization error does, not out of this callback.
                        this.Send(new NetworkMessageValue(ex));
                    }
                    finally
                    {
                        // The acknowledgment is sent even when handling failed, so the sender's
                        // wait loop still ends; on a dropped connection Send throws, which the
                        // outer catch absorbs.
                        if (packetId > 0)
                            this.Send(new NetworkPacketAcknowledgment(packetId));
                        // The key changes only after the acknowledgment is written, so bytes read
                        // after this point are decrypted with the new key.
                        if (rsa != null)
                            this.transmissionRsa = rsa;
                    }
                }
                }
            }
            catch (NetworkException) when (!this.Connected)
            {
                // The connection closed while this read was handled: there is no one left to answer.
            }
            finally
            {
                // Rearms reading; a failing BeginReceive is ignored, which stops reading on this
                // connection.
                if (this.Connected)
                {
                    try
                    {
                        this.socket.BeginReceive(this.ReceptionBuffer, 0, Constants.ReceptionBufferSize, SocketFlags.None, new AsyncCallback(this.ReadCallback), this);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Returns a new array of head followed by the first _tailLength bytes of tail; 3 and 5
        /// bytes give 8. Neither input is changed.
        /// </summary>
        private static byte[] Join(byte[] _head, byte[] _tail, int _tailLength)
        {
            byte[] joined = new byte[_head.Length + _tailLength];
            Library.CopyByteArray(_head, 0, joined, 0, _head.Length);
            Library.CopyByteArray(_tail, 0, joined, _head.Length, _tailLength);
            return joined;
        }
        /// <summary>
        /// Every object that is not part of the protocol ends here; no handler sees it until
        /// InternalReceive runs.
        /// </summary>
        protected void AssigneReceivedData(object _data)
        {
            lock (this.receptionQueue) // filled by the socket callbacks, emptied by the listening thread
                this.receptionQueue.Add(_data);
        }
        /// <summary>
        /// Takes the oldest queued object under the lock, then runs handlers outside it so the
        /// receive callback is not blocked by them.
        /// </summary>
        protected virtual void InternalReceive()
        {
            object data;
            lock (this.receptionQueue)
            {
                if (this.receptionQueue.Count <= 0)
                    return;
                data = this.receptionQueue[0];
                this.receptionQueue.RemoveAt(0);
            }
            if (data == null)
                return;
            this.ConnectionDataReceived(data);
            // Recorded whether or not a handler accepted it.
            this.receivedQueue.Add(data);
        }
        /// <summary>
        /// Handles at most one queued object per call, so callers have to call it repeatedly.
        /// </summary>
        protected virtual void InternalListen()
        {
            if (this.closing || !this.Connected)
                return;
            this.ConnectionStateChange(NetworkConnectionState.Listening);
            this.InternalReceive();
        }
        /// <summary>
        /// Prepares the destination of an incoming file; the file itself is only created when the
        /// first chunk arrives.
        /// </summary>
        protected string BeginReceiveFile(string _sourceFilePath, bool _isMessage)
        {
            this.receivingFile = true;
            this.receivingFileIsMessage = _isMessage;
            this.receivingSourceFilePath = _sourceFilePath;
            // GetTempFileName makes a unique empty file; it is replaced by a directory of the same
            // name so each received file gets its own folder and keeps its source file name.
            string tempPath = Path.GetTempFileName();
            File.Delete(tempPath);
            Directory.CreateDirectory(tempPath);
            this.receivingFilePath = tempPath + cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(984) + Path.GetFileName(_sourceFilePath);
            return this.receivingFilePath;
        }
        /// <summary>
        /// Appends one chunk; a chunk outside a begin and end pair throws.
        /// </summary>
        protected void ReceiveFile(byte[] _buffer, int _length)
        {
            if (!this.receivingFile)
                throw new NetworkException(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11206));
            try
            {
              // Created on the first chunk and listed at once, so UploadedFiles also names files
              // cut off by a close.
              if (this.receivingFileStream == null)
              {
                this.receivingFileStream = File.Create(this.receivingFilePath);
                this.uploadedFiles.Add(this.receivingFilePath);
              }
              this.receivingFileStream.Write(_buffer, 0, _length);
              // Flushed per chunk so written data does not wait in the stream buffer.
              this.receivingFileStream.Flush();
            }
            catch (Exception ex)
            {
              // Any write error becomes a NetworkException, which ReadCallback sends back to the
              // peer.
              throw new NetworkException(string.Format(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11074), Path.GetFileName(this.receivingSourceFilePath), ex.Message), ex);
            }
        }
        /// <summary>
        /// Closes the received file and returns its path; with no chunk received (an empty source
        /// file) it throws instead.
        /// </summary>
        protected string EndReceiveFile()
        {
            if (!this.receivingFile)
                throw new NetworkException(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11206));
            try
            {
              if (this.receivingFileStream != null)
              {
                try
                {
                  this.receivingFileStream.Close();
                  this.receivingFileStream = null;
                  return this.receivingFilePath;
                }
                catch (Exception ex)
                {
                  throw new NetworkException(string.Format(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11074), Path.GetFileName(this.receivingSourceFilePath), ex.Message), ex);
                }
              }
              else
                throw new NetworkException(string.Format(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11442), Path.GetFileName(this.receivingSourceFilePath)));
            }
            finally
            {
                // Reset on every outcome so the next begin message starts a new file.
                this.receivingFile = false;
            }
        }
        protected virtual void ConnectionStateChange(NetworkConnectionState _state)
        {
            this.DoConnectionStateChange(_state);
        }
        /// <summary>
        /// StateChanged is raised only on a real change, so setting the same state twice is silent.
        /// </summary>
        protected virtual void DoConnectionStateChange(NetworkConnectionState _state)
        {
            if (_state == this.state)
                return;
            this.state = _state;
            if (this.StateChanged == null)
                return;
            this.StateChanged(this, new NetworkConnectionEventArgs(this));
        }
        /// <summary>
        /// Handlers run first; an abort or shutdown message then acts whether handled or not, and
        /// any other object no handler accepted aborts the connection, with its own exception when
        /// it carries one.
        /// </summary>
        protected virtual bool ConnectionDataReceived(object receivedData)
        {
            bool handled = this.DoDataReceived(receivedData);
            if (receivedData is NetworkMessageConnectionAbort)
                this.Abort(((NetworkMessageConnectionAbort)receivedData).Exception);
            else if (receivedData is NetworkMessageConnectionShutdown)
                this.Close();
            else if (!handled)
            {
                if (receivedData is NetworkMessageValue && (receivedData as NetworkMessageValue).Value is Exception)
                    this.Abort(((NetworkMessageValue)receivedData).Value as Exception);
                else
                    this.Abort(new NetworkException(string.Format(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11502), receivedData.GetType().Name, this.Id)));
            }
            return handled;
        }
        /// <summary>
        /// With no DataReceived subscriber the result is false, so every ordinary message aborts
        /// the connection.
        /// </summary>
        protected virtual bool DoDataReceived(object receivedData)
        {
          if (this.DataReceived != null)
          {
            NetworkDataReceivedEventArgs e = new NetworkDataReceivedEventArgs(this, receivedData);
            this.DataReceived(this, e);
            return e.Handled;
          }
          return false;
        }
        protected virtual bool ConnectionDataSended(object sendedData)
        {
            return this.DoDataSended(sendedData);
        }
        /// <summary>
        /// With no DataSended subscriber the result is true and everything is sent.
        /// </summary>
        protected virtual bool DoDataSended(object sendedData)
        {
          if (this.DataSended != null)
          {
            NetworkDataSendedEventArgs e = new NetworkDataSendedEventArgs(this, sendedData);
            this.DataSended(this, e);
            return e.Allow;
          }
          return true;
        }
        /// <summary>
        /// The reading cycle starts here, so the receive callback may run as soon as BeginReceive
        /// is called.
        /// </summary>
        public NetworkConnection(int _id, Socket _socket)
        {
            this.remoteIPAdress = string.Empty;
            this.unsendedQueue = new List<ISerializable>();
            this.sendedQueue = new List<ISerializable>();
            this.state = NetworkConnectionState.Listening;
            this.sendQueue = new List<ISerializable>();
            this.receptionQueue = new List<object>();
            this.receivedQueue = new List<object>();
            this.receivingSourceFilePath = string.Empty;
            this.receivingFilePath = string.Empty;
            this.uploadedFiles = new List<string>();
            this.receptionBuffer = new byte[Constants.ReceptionBufferSize];
            this.cryptBuffer = new byte[Constants.ReceptionBufferSize];
            this.id = _id;
            this.socket = _socket;
            IPEndPoint remoteEndPoint = (IPEndPoint)_socket.RemoteEndPoint;
            // Address and port joined by a separator string.
            this.remoteIPAdress = remoteEndPoint.Address.ToString() + cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(5996) + remoteEndPoint.Port.ToString();
            this.Socket.BeginReceive(this.ReceptionBuffer, 0, Constants.ReceptionBufferSize, SocketFlags.None, new AsyncCallback(this.ReadCallback), this);
        }
        /// <summary>
        /// Describes a connection that could not be made: with no socket Connected is always false,
        /// and the cause is kept as AbortException.
        /// </summary>
        public NetworkConnection(int _id, string _address, Exception _exception)
        {
            this.remoteIPAdress = string.Empty;
            this.unsendedQueue = new List<ISerializable>();
            this.sendedQueue = new List<ISerializable>();
            this.state = NetworkConnectionState.Listening;
            this.sendQueue = new List<ISerializable>();
            this.receptionQueue = new List<object>();
            this.receivedQueue = new List<object>();
            this.receivingSourceFilePath = string.Empty;
            this.receivingFilePath = string.Empty;
            this.uploadedFiles = new List<string>();
            this.id = _id;
            this.socket = null;
            this.remoteIPAdress = string.Empty;
            this.abortException = _exception;
            this.remoteIPAdress = _address;
        }
        public virtual void Listen()
        {
            this.InternalListen();
        }
        /// <summary>
        /// Tears the socket down and releases it; the buffers are dropped only on the connected
        /// path.
        /// </summary>
        public void SocketShutDown()
        {
          if (this.socket != null && this.socket.Connected)
          {
            // On Windows XP the socket is disconnected before the shutdown.
            if (Library.GetSystemVersion() == WindowsVersion.WindowsXP)
              this.socket.Disconnect(false);
            this.socket.Shutdown(SocketShutdown.Both);
            this.socket.Close();
            this.receptionBuffer = null;
            this.cryptBuffer = null;
          }
          else if (this.socket != null)
            this.socket.Close(); // already disconnected by the peer: the handle is still released
          this.socket = null;
        }
        /// <summary>
        /// The closing flag makes reentrant calls, such as one from a Closed handler or the receive
        /// callback, run only once.
        /// </summary>
        public virtual void Close()
        {
            if (this.State == NetworkConnectionState.Closed || this.closing)
                return;
            this.closing = true;
            // Raised before the socket is shut, so handlers still see it.
            if (this.Closed != null)
                this.Closed(this, new NetworkConnectionEventArgs(this));
            this.SocketShutDown();
            if (this.receivingFileStream != null) // a file cut off by the close
            {
                this.receivingFileStream.Close();
                this.receivingFileStream = null;
            }
            // The Closed state turns Connected false for every waiting loop.
            this.ConnectionStateChange(NetworkConnectionState.Closed);
        }
        /// <summary>
        /// The exception is recorded even when the connection is already closing.
        /// </summary>
        public virtual void Abort(Exception ex)
        {
            this.abortException = ex;
            this.Close();
        }
        /// <summary>
        /// Null is ignored; unlike InternalSend, a closed connection throws here.
        /// </summary>
        public virtual void Send(ISerializable _dataToSend)
        {
            if (_dataToSend == null)
                return;
            if (!this.Connected)
                throw new NetworkException(string.Format(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11638), this.id));
            this.InternalSend(_dataToSend);
        }
        /// <summary>
        /// Hands every queued object to handlers on the caller's thread, stopping early if the
        /// connection drops.
        /// </summary>
        public virtual void Flush()
        {
            while (this.Connected && this.receptionQueue.Count > 0)
                this.InternalReceive();
        }
        /// <summary>
        /// A 1 ms pause used by the busy waits in this class.
        /// </summary>
        public void DoEvents()
        {
            Thread.Sleep(1);
        }
        public Socket Socket
        {
            get
            {
                return this.socket;
            }
        }
        public int Id
        {
            get
            {
                return this.id;
            }
        }
        public byte[] ReceptionBuffer
        {
            get
            {
                return this.receptionBuffer;
            }
        }
        public string RemoteIPAdress
        {
            get
            {
                return this.remoteIPAdress;
            }
        }
        public NetworkConnectionState State
        {
            get
            {
                return this.state;
            }
        }
        public bool Autorized
        {
            get
            {
                return this.autorized;
            }
        }
        /// <summary>
        /// False once Closed or without a socket; otherwise the socket's own flag.
        /// </summary>
        public bool Connected
        {
            get
            {
                if (this.State != NetworkConnectionState.Closed && this.socket != null)
                    return this.socket.Connected;
                return false;
            }
        }
        public Exception AbortException
        {
            get
            {
                return this.abortException;
            }
        }
        /// <summary>
        /// The list itself is returned, so callers see later additions.
        /// </summary>
        public List<string> UploadedFiles
        {
            get
            {
                return this.uploadedFiles;
            }
        }
        public bool EncryptTransmission
        {
            get
            {
                return this.transmissionRsa != null;
            }
            set
            {
              // Starts the handshake on this side and waits until ReadCallback installs the key
              // from the peer's reply.
              if (value)
              {
                RSA previousRsa = this.transmissionRsa;
                this.exchangeRsa = new RSA();
                // The exchange key goes out wrapped in the shared key and under the current
                // transmission key, if any.
                this.InternalSend(new NetworkMessageCryptographyFirstKey(NetworkConnection.masterRsa.Encrypt(this.exchangeRsa.PublicKey)));
                DateTime now = DateTime.Now;
                // Gives up after 5 seconds without an error; the getter then still reports the
                // previous state.
                while (this.transmissionRsa == previousRsa && this.Connected && DateTime.Now.Subtract(now).TotalSeconds < 5.0)
                {
                  // Received objects are handled meanwhile on this thread.
                  this.InternalReceive();
                  this.DoEvents();
                }
              }
              else if (this.transmissionRsa != null)
                throw new NetworkException(cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(11792));
            }
        }
        public event NetworkReceptionEventHandler DataReceived;
        public event NetworkEmissionEventHandler DataSended;
        public event NetworkConnectionClosedEventHandler Closed;
        public event NetworkConnectionStateChangedEventHandler StateChanged;
        /// <summary>
        /// Disposing is the same as Close.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }
    }
}
