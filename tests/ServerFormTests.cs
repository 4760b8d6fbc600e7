/*
 * Tests the server window and its settings by reaching its private controls and fields by
 * reflection through Private.Field. One test listens on a loopback port, opens and closes a client
 * connection, and polls the window's event log before stopping. The others cover port validation,
 * the dialog that adds an allowed client address (driven by a Windows Forms timer acting as the
 * user), a save and load round trip of the server settings file, and deletion of old logs when the
 * window opens.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quatevia.ePMSI;
using Quatevia.ePMSI.Network;
using Quatevia.ePMSI.UI;
using Xunit;

namespace Quatevia.Tests
{
    public class ServerFormTests
    {
        [Fact]
        public void ServerWindowListensLogsClientsAndStops()
        {
            using (ServerInterfaceForm form = new ServerInterfaceForm())
            {
                // StartListening reads the port from the text box as text; the next test shows
                // that bad text there makes it throw.
                int port = NetworkTests.FreePort();
                ComboBox addresses = Private.Field<ComboBox>(form, "cbbIpAddress");
                // The address must already be in the list: setting SelectedItem on a ComboBox to a
                // value it does not hold leaves the selection unchanged.
                Assert.Contains("127.0.0.1", addresses.Items.Cast<object>().Select(o => o.ToString()));
                addresses.SelectedItem = "127.0.0.1";
                Private.Field<RadioButton>(form, "optAllowAll").Checked = true;
                Private.Field<TextBox>(form, "txtPortNumber").Text = port.ToString();

                form.StartListening();
                // The finally block stops the listener even when an assertion fails, so the port
                // is released.
                try
                {
                    Assert.True(form.Listening);
                    Assert.EndsWith("écoute 127.0.0.1:" + port, form.Text);
                    NetworkClientDispatcher client = new NetworkClientDispatcher();
                    client.Listen();
                    client.Connect("127.0.0.1", port);
                    client.Close();
                    NetworkEventLog log = Private.Field<NetworkEventLog>(form, "m_EventLog");
                    DateTime start = DateTime.Now;
                    // The closed-connection event appears after the client closes, not at once, so
                    // the test polls every 10 ms and gives up after 10 seconds; the asserts below
                    // then show which event is missing.
                    while (!NetworkTests.EventsOf(log).Any(e => e.EventType == NetworkEventType.ConnectionClosed) && DateTime.Now.Subtract(start).TotalSeconds < 10)
                        System.Threading.Thread.Sleep(10);
                    // StartsWith lets the logged address carry anything after the IP.
                    Assert.Contains(NetworkTests.EventsOf(log), e => e.EventType == NetworkEventType.ConnectionOpened && e.EventAddress.StartsWith("127.0.0.1"));
                    Assert.Contains(NetworkTests.EventsOf(log), e => e.EventType == NetworkEventType.ConnectionClosed);
                }
                finally
                {
                    form.StopListening();
                }
                Assert.False(form.Listening);
                Assert.EndsWith("à l'arrêt", form.Text);
            }
        }

        [Fact]
        public void StartingWithABadPortPointsAtThePortBox()
        {
            using (ServerInterfaceForm form = new ServerInterfaceForm())
            {
                TextBox portBox = Private.Field<TextBox>(form, "txtPortNumber");
                // Empty text, zero and 65536 (one past the highest TCP port, 65535) must each
                // throw an InputControlException that names the port box and leave the window not
                // listening.
                foreach (string port in new[] { "", "0", "65536" })
                {
                    portBox.Text = port;
                    InputControlException ex = Assert.Throws<InputControlException>(() => form.StartListening());
                    Assert.Same(portBox, ex.InputControl);
                    Assert.False(form.Listening);
                }
            }
        }

        [Fact]
        public void AllowedClientAddressPartsStayWithinAByte()
        {
            // "Ajouter" asks for an address: 300.1.1.1 is refused with a message, then the user cancels.
            int step = 0;
            // Being a Windows Forms timer, its ticks run on the UI thread inside the message loop
            // of the modal dialog that InputIpAddress shows.
            Timer user = new Timer { Interval = 200 };
            // Steps run 0 → 1 (fill and click Validate), then 2 (refusal closed), then 3 (cancel).
            // The refusal is checked first, so a message box on top is closed before the input
            // form is touched again.
            user.Tick += (s, e) =>
            {
                // The message form is found by its type name only.
                Form refusal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                ServerIPInputForm input = Application.OpenForms.OfType<ServerIPInputForm>().FirstOrDefault();
                if (refusal != null)
                {
                    step = 2;
                    refusal.Close();
                }
                else if (input != null && step == 0)
                {
                    step = 1;
                    string[] parts = { "300", "1", "1", "1" };
                    for (int i = 0; i < parts.Length; i++)
                        Private.Field<TextBox>(input, "txtIPbox" + (i + 1)).Text = parts[i];
                    // Clicked after this tick, so the timer goes on while the refusal is shown.
                    input.BeginInvoke((Action)Private.Field<Button>(input, "btnValidate").PerformClick);
                }
                else if (input != null && step == 2)
                {
                    step = 3;
                    input.DialogResult = DialogResult.Cancel;
                }
            };
            user.Start();
            try
            {
                // Cancelling returns an empty string. Step 3 can only be reached through step 2,
                // so it proves the refusal was shown before the cancel.
                Assert.Equal(string.Empty, ServerIPInputForm.InputIpAddress());
                Assert.Equal(3, step);
            }
            finally
            {
                user.Stop();
            }
        }

        [Fact]
        public void SavedSettingsComeBackAtTheNextLoad()
        {
            string file = System.IO.Path.Combine(TestFolder.Create(), "Server.xml");
            EPOPServerConfiguration saved = new EPOPServerConfiguration(file)
            {
                RunAtStart = false, UsedIPAddress = "127.0.0.1", UsedPort = 4455, UseProxy = true, ProxyHost = "proxy.local", ProxyPort = 8080,
                UseProxyAutentification = true, ProxyUser = "utilisateur", ProxyPassword = "mot de passe é", AllowAllClients = false, EpmsiURL = "http://127.0.0.1:8080/"
            };
            saved.AllowedClients.AddRange(new[] { "10.0.0.1", "10.0.0.2" });
            saved.SaveToFile();

            EPOPServerConfiguration loaded = new EPOPServerConfiguration(file);
            loaded.LoadFromFile();
            // Both sides are packed into object arrays so that one assertion covers every setting,
            // including a non-ASCII password.
            Assert.Equal(new object[] { false, "127.0.0.1", 4455, true, "proxy.local", 8080, true, "utilisateur", "mot de passe é", false, "http://127.0.0.1:8080/" },
                new object[] { loaded.RunAtStart, loaded.UsedIPAddress, loaded.UsedPort, loaded.UseProxy, loaded.ProxyHost, loaded.ProxyPort, loaded.UseProxyAutentification, loaded.ProxyUser, loaded.ProxyPassword, loaded.AllowAllClients, loaded.EpmsiURL });
            // The order of allowed clients must survive the round trip.
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, loaded.AllowedClients);
        }

        [Fact]
        public void OpeningTheWindowDeletesLogsOlderThanAWeek()
        {
            string logs = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Quatevia.ePMSI.Serveur", "Log");
            System.IO.Directory.CreateDirectory(logs);
            string old = System.IO.Path.Combine(logs, "EventLog__2020_01_02_03_04_05.ace");
            string recent = System.IO.Path.Combine(logs, "EventLog__2020_01_09_03_04_05.ace");
            System.IO.File.WriteAllText(old, "");
            System.IO.File.WriteAllText(recent, "");
            // Both file names hold dates in 2020, but only the file whose last write is 8 days ago
            // is deleted, so age is judged by write time, not by the name.
            System.IO.File.SetLastWriteTime(old, DateTime.Now.AddDays(-8));
            using (new ServerInterfaceForm())
            {
                Assert.False(System.IO.File.Exists(old));
                Assert.True(System.IO.File.Exists(recent));
            }
        }
    }
}
