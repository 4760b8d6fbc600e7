using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Quatevia.ePMSI;
using Quatevia.ePMSI.Network;
using Xunit;

namespace Quatevia.Tests
{
    public class NetworkTests
    {
        internal static int FreePort()
        {
            // Binding port 0 lets the system pick a free port, which is read back before the
            // listener stops so the caller can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>A copy of the log's events, taken under the lock the listener's threads write them with.</summary>
        internal static NetworkEvent[] EventsOf(NetworkEventLog log)
        {
            lock (log.Events)
                return log.Events.ToArray();
        }

        internal static NetworkServerDispatcher StartServer(bool allowAll, NetworkEventLog log, out int port)
        {
            port = FreePort();
            NetworkServerDispatcher server = new NetworkServerDispatcher();
            server.Listener.EventLog = log;
            server.AllowAllClients = allowAll;
            if (!allowAll)
                server.AddAllowedClient("10.1.2.3");
            // BasketTransmitter is registered as a type the server may create for clients.
            server.InstanciableType.Add(typeof(BasketTransmitter));
            server.Listen("127.0.0.1", port);
            return server;
        }

        static void WaitFor(Func<bool> condition)
        {
            // Polls every 10 ms and gives up after 10 seconds even if the condition is still
            // false, so callers assert afterwards.
            DateTime start = DateTime.Now;
            while (!condition() && DateTime.Now.Subtract(start).TotalSeconds < 10)
                System.Threading.Thread.Sleep(10);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ClientCreatesBasketTransmitterOnServerAndCallsIt(bool encrypt)
        {
            NetworkEventLog log = new NetworkEventLog(System.IO.Path.Combine(TestFolder.Create(), "server.log"));
            int port;
            NetworkServerDispatcher server = StartServer(true, log, out port);
            NetworkClientDispatcher client = new NetworkClientDispatcher();
            try
            {
                client.Listen();
                // Connect returns the connection id, which is used both to set encryption and to
                // build the proxy.
                int id = client.Connect("127.0.0.1", port);
                if (encrypt)
                {
                    client.Listener.ConnectionById(id).EncryptTransmission = true;
                    Assert.True(client.Listener.ConnectionById(id).EncryptTransmission);
                }
                // Building the proxy makes the server create a BasketTransmitter, the single
                // object asserted below.
                BasketTransmitterProxy proxy = new BasketTransmitterProxy(client, id);
                // Twenty round trips check that repeated calls on one connection keep working, in
                // clear and encrypted.
                for (int i = 0; i < 20; i++)
                {
                    Assert.Equal("Hello World", proxy.HelloWorld("bonjour " + i));
                    proxy.Add("annee", i.ToString());
                }
                // Clear empties the remote values, so only the two added after it remain.
                proxy.Clear();
                proxy.Add("annee", "2020");
                proxy.Add("periode", "12");
                object remote = Assert.Single(server.InstanciatedObjects).InstanciatedObject;
                // _Values is read by reflection from the server's own instance, which shows the
                // calls changed state on the server side.
                ArrayList values = (ArrayList)typeof(BasketTransmitter).GetField("_Values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(remote);
                Assert.Equal(2, values.Count);
                Assert.Contains(EventsOf(log), e => e.EventType == NetworkEventType.ConnectionOpened && e.EventAddress.StartsWith("127.0.0.1"));
                Assert.Contains(EventsOf(log), e => e.EventType == NetworkEventType.ObjectInstanciated);

                client.Close();
                // The server releases the client's objects only after the connection closes, hence
                // the wait before checking.
                WaitFor(() => server.InstanciatedObjects.Count == 0);
                Assert.Empty(server.InstanciatedObjects);
                Assert.Contains(EventsOf(log), e => e.EventType == NetworkEventType.ObjectReleased);
            }
            finally
            {
                client.Close();
                server.Close();
            }
            Assert.Equal(NetworkListenerState.Closed, server.State);
        }

        [Fact]
        public void ServerRefusesClientNotInAllowedList()
        {
            NetworkEventLog log = new NetworkEventLog(System.IO.Path.Combine(TestFolder.Create(), "server.log"));
            int port;
            NetworkServerDispatcher server = StartServer(false, log, out port);
            NetworkClientDispatcher client = new NetworkClientDispatcher();
            try
            {
                client.Listen();
                Assert.ThrowsAny<NetworkException>(() => client.Connect("127.0.0.1", port));
                WaitFor(() => EventsOf(log).Any(e => e.EventType == NetworkEventType.ConnectionRejected));
                Assert.Contains(EventsOf(log), e => e.EventType == NetworkEventType.ConnectionRejected);
                Assert.DoesNotContain(EventsOf(log), e => e.EventType == NetworkEventType.ConnectionOpened);
            }
            finally
            {
                client.Close();
                server.Close();
            }
        }

        [Fact]
        public void ServerHandlerRefusalStopsTheCreation()
        {
            int port;
            NetworkServerDispatcher server = StartServer(true, null, out port);
            // Setting Allow to false in the handler makes the proxy's creation fail on the client
            // with DispatcherException and leaves no object on the server.
            server.ObjectInstanciated += (s, e) => e.Allow = false;
            NetworkClientDispatcher client = new NetworkClientDispatcher();
            try
            {
                client.Listen();
                int id = client.Connect("127.0.0.1", port);
                Assert.Throws<DispatcherException>(() => new BasketTransmitterProxy(client, id));
                Assert.Empty(server.InstanciatedObjects);
            }
            finally
            {
                client.Close();
                server.Close();
            }
        }

        /// <summary>
        /// Echo's Describe takes object while IEcho declares it with string, so the call must match
        /// a string argument to an object parameter.
        /// </summary>
        public class Echo
        {
            public string Describe(object value) { return "reçu " + value; }
        }

        interface IEcho { string Describe(string value); }

        [Fact]
        public void MethodTakingABaseTypeIsCalledWithADerivedArgument()
        {
            NetworkServerDispatcher server = new NetworkServerDispatcher();
            server.InstanciatedObjects.Add(new NetworkServerInstanciatedObject(0, 1, new Echo()));
            // The header names IEcho.Describe with object id 1, and CallMethod on connection 0
            // reaches the Echo registered with those numbers.
            NetworkMessageMethodHeader header = new NetworkMessageMethodHeader(1, typeof(IEcho).GetMethod("Describe"));
            Assert.Equal("reçu texte", server.CallMethod(0, header, new System.Collections.Generic.List<NetworkMessageValue> { new NetworkMessageValue("texte") }));
        }

        [Fact]
        public void ExceptionThrownOnServerComesBackToClient()
        {
            string defaultUrl = BasketTransmitter.DefaultUrl;
            // DefaultUrl points at a free port where nothing listens, so TestURL fails on the
            // server.
            BasketTransmitter.DefaultUrl = "http://127.0.0.1:" + FreePort() + "/";
            int port;
            NetworkServerDispatcher server = StartServer(true, null, out port);
            NetworkClientDispatcher client = new NetworkClientDispatcher();
            try
            {
                client.Listen();
                BasketTransmitterProxy proxy = new BasketTransmitterProxy(client, client.Connect("127.0.0.1", port));
                // Three failures in a row, then a working call, show that the server's exception
                // comes back each time as a NetworkException and leaves the connection usable.
                for (int i = 0; i < 3; i++)
                {
                    NetworkException ex = Assert.Throws<NetworkException>(() => proxy.TestURL());
                    Assert.StartsWith("Erreur lors de l'essai de l'url", ex.Message);
                }
                Assert.Equal("Hello World", proxy.HelloWorld("encore"));
            }
            finally
            {
                BasketTransmitter.DefaultUrl = defaultUrl;
                client.Close();
                server.Close();
            }
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RelayedTransmitterSendsDataAndFileToEpmsi(bool encrypt)
        {
            string file = System.IO.Path.Combine(TestFolder.Create(), "donnees.txt");
            // 200,000 filler characters make a large file, with readable text at its end.
            System.IO.File.WriteAllText(file, new string('x', 200000) + "contenu à transmettre");
            int port;
            using (EpmsiStandIn epmsi = new EpmsiStandIn())
            {
                NetworkServerDispatcher server = StartServer(true, null, out port);
                NetworkClientDispatcher client = new NetworkClientDispatcher();
                string defaultUrl = BasketTransmitter.DefaultUrl;
                BasketTransmitter.DefaultUrl = epmsi.Url;
                try
                {
                    client.Listen();
                    int id = client.Connect("127.0.0.1", port);
                    client.Listener.ConnectionById(id).EncryptTransmission = encrypt;
                    BasketTransmitterProxy proxy = new BasketTransmitterProxy(client, id);
                    proxy.TestURL();
                    proxy.Add("user", "utilisateur");
                    proxy.Add("password", "secret");
                    proxy.Add("fichier", new System.IO.FileInfo(file));
                    // The reply starts with OK and quotes the file name with its size in bytes.
                    string reply = proxy.TransmitData(false);
                    Assert.StartsWith("OK", reply);
                    Assert.Contains("donnees.txt (" + new System.IO.FileInfo(file).Length + " octets", reply);
                    // The relay names the received copy after a hidden separator, so only its end is known.
                    string stored = Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(epmsi.Store, "svc_utilisateur"), "*donnees.txt"));
                    // The stored copy holds exactly the bytes of the sent file.
                    Assert.Equal(System.IO.File.ReadAllBytes(file), System.IO.File.ReadAllBytes(stored));

                    // After Clear only the user is set, so the relay answers with an ERREUR text
                    // instead of throwing.
                    proxy.Clear();
                    proxy.Add("user", "utilisateur");
                    Assert.StartsWith("ERREUR champ manquant : password", proxy.TransmitData(true));

                    // An empty file has no data part: the relay answers an error instead of falling over.
                    string empty = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), "vide.txt");
                    System.IO.File.WriteAllText(empty, "");
                    // Adding the empty file throws on the client, and the HelloWorld that follows
                    // shows the connection still works.
                    Assert.ThrowsAny<NetworkException>(() => proxy.Add("fichier", new System.IO.FileInfo(empty)));
                    Assert.Equal("Hello World", proxy.HelloWorld("encore"));
                }
                finally
                {
                    BasketTransmitter.DefaultUrl = defaultUrl;
                    client.Close();
                    server.Close();
                }
            }
        }
    }
}
