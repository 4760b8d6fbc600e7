/*
 * Drives the Windows Forms client. The tests cover the basket window's add, list, sort, remove,
 * export and clear steps, a basket transmission with its progression window, a progression window
 * that refuses to close while its work is unfinished, and proxy settings. Private fields and a
 * non-public method are reached through reflection to inspect the grid and the list of messages.
 * Windows that would block a test are closed or answered by WinForms Timers. Their Tick runs on
 * the UI thread while the modal code pumps messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quatevia.ePMSI;
using BasketException = Quatevia.ePMSI.Network.BasketException;
using Quatevia.ePMSI.UI;
using Xunit;

namespace Quatevia.Tests
{
    public class ClientTests
    {
        [Fact]
        public void BasketWindowAddsListsRemovesExportsAndClears()
        {
            string folder = TestFolder.Create();
            string first = ArchiveTests.BuildArchive(Path.Combine(folder, "a"), "123456789", new byte[] { 1 });
            string second = ArchiveTests.BuildArchive(Path.Combine(folder, "b"), "987654321", new byte[] { 2 });
            using (ClientInterfaceForm form = new ClientInterfaceForm())
            {
                // Showing the form and pumping pending messages lets its load handlers run before
                // the client is used.
                form.Show();
                Application.DoEvents();
                ClientInterface client = Private.Field<ClientInterface>(form, "m_ClientInterface");
                DataGridView grid = Private.Field<DataGridView>(client, "_dataGridViewBasket");

                client.AddToBasket(first);
                client.AddToBasket(second);
                string notArchive = Path.Combine(folder, "faux.zip");
                File.WriteAllText(notArchive, "pas une archive");
                // The refused file throws out of AddToBasket and adds no row, since the grid still
                // holds only two rows below.
                Assert.ThrowsAny<Exception>(() => client.AddToBasket(notArchive));

                // The placeholder row for a new entry is left out of the count.
                DataGridViewRow[] rows = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToArray();
                Assert.Equal(2, rows.Length);
                // The columns hold the file name, the archive type and the file size in bytes.
                Assert.Equal("987654321.zip", rows[1].Cells[0].Value);
                Assert.Equal("MRC", rows[1].Cells[1].Value);
                Assert.Equal(new FileInfo(second).Length, Convert.ToInt64(rows[1].Cells[2].Value));

                // "Supprimer" removes the selected row's file, also once the grid is sorted.
                grid.Sort(grid.Columns[0], System.ComponentModel.ListSortDirection.Descending);
                // Sorted in descending order, row 1 is 123456789.zip, the file added first.
                // RemoveFillId must return that file's id, not the id of the second file added, so
                // after removal 987654321.zip is the only row.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                int id = (int)typeof(ClientInterface).GetMethod("RemoveFillId", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, null);
                client.RemoveFromBasket(id);
                Assert.Equal("987654321.zip", grid.Rows[0].Cells[0].Value);

                string target = Path.Combine(folder, "panier");
                Directory.CreateDirectory(target);
                // GenerateBasket exports into target; the exported files are checked even when
                // opening the folder afterwards throws.
                try { Assert.True(client.GenerateBasket(target)); }
                catch (System.ComponentModel.Win32Exception) { } // Mono 6.8 on this machine cannot shell-open a folder
                Assert.Equal(new[] { "987654321.MRC.2020.998.epop.zip" }, Directory.GetFiles(target).Select(Path.GetFileName).ToArray());

                client.ClearBasket();
                Assert.Empty(grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow));
                // With the basket empty, GenerateBasket throws the empty-basket message instead of
                // exporting.
                Assert.Equal(Messages.strErrorBasketEmpty, Assert.Throws<BasketException>(() => client.GenerateBasket(target)).Message);
            }
        }

        [Fact]
        public void ClientTransmitterSendsBasketWithConfiguredUser()
        {
            string archive = ArchiveTests.BuildArchive(TestFolder.Create(), "123456789", new byte[] { 1, 2 });
            using (EpmsiStandIn epmsi = new EpmsiStandIn())
            {
                EPOPClientConfiguration configuration = new EPOPClientConfiguration(Path.Combine(TestFolder.Create(), "epopclient.conf"));
                configuration.LoadDefault();
                configuration.DirectConnect = true;
                configuration.EpmsiURL = epmsi.Url;
                configuration.EpmsiUser = "utilisateur";
                configuration.EpmsiPassword = "secret";
                Basket basket = new Basket();
                // An empty basket is refused before any window opens, with a plain Exception that
                // carries the empty-basket message.
                Assert.Equal(Messages.strErrorBasketEmpty, Assert.Throws<Exception>(() => ClientTransmitter.TransmitBasket(basket, configuration)).Message);
                basket.AddFile(archive);

                // The progression window stays until its user closes it once the work is over.
                Timer closer = new Timer { Interval = 100 };
                // shown keeps the window's messages so they can still be checked after
                // TransmitBasket returns.
                string shown = null;
                closer.Tick += (s, e) =>
                {
                    // ToArray copies the open forms first because closing one changes
                    // Application.OpenForms during the loop.
                    foreach (ClientProgressionForm progression in Application.OpenForms.OfType<ClientProgressionForm>().ToArray())
                        if (progression.Terminated)
                        {
                            ListView messages = Private.Field<ListView>(progression, "m_ListMessages");
                            shown = string.Join("\n", messages.Items.Cast<ListViewItem>().Select(i => i.Text));
                            progression.Close();
                        }
                };
                closer.Start();
                try
                {
                    // TransmitBasket returns only after the progression window has closed, which
                    // the timer does once Terminated is set.
                    Assert.True(ClientTransmitter.TransmitBasket(basket, configuration));
                }
                finally
                {
                    closer.Stop();
                }
                Assert.Contains("Fin de la transmission du panier !", shown);
                Assert.Single(Directory.GetFiles(Path.Combine(epmsi.Store, "123456789.MRC.2020.998"), "*.epop.zip"));
            }
        }

        [Fact]
        public void ProgressionWindowStaysOpenWhenClosingIsNotConfirmed()
        {
            using (ClientProgressionForm progression = new ClientProgressionForm())
            {
                progression.Show();
                // The work is not over: closing asks first, and the user answers "No".
                bool asked = false;
                // The timer plays the user: it finds the question box by its type name and sets
                // DialogResult to No, which closes that modal box.
                Timer user = new Timer { Interval = 200 };
                user.Tick += (s, e) =>
                {
                    Form question = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (question != null)
                    {
                        asked = true;
                        question.DialogResult = DialogResult.No;
                    }
                };
                user.Start();
                try
                {
                    // Close waits in the window's closing handler while the question is shown; the
                    // timer still ticks because the message box pumps messages.
                    progression.Close();
                }
                finally
                {
                    user.Stop();
                }
                Assert.True(asked);
                // The No answer cancels the close, so the window is still visible.
                Assert.True(progression.Visible);
                // Terminated is set before the using block disposes the window, so closing it then
                // does not ask again.
                progression.Terminated = true;
            }
        }

        [Fact]
        public void ProxySettingsGiveTheProxyToUse()
        {
            // A proxy host given with its scheme, on port 80 too.
            Assert.Equal(new Uri("http://proxy.local/"), Quatevia.ePMSI.Tools.Library.CreateProxy(true, "http://proxy.local", 80, false, "", "").Address);

            // Taken from the system: none when the destination is reached directly, else its host and port apart.
            string[] names = { "http_proxy", "HTTP_PROXY" };
            // The values are saved and restored in finally because environment variables are
            // shared by the whole test process.
            string[] saved = names.Select(Environment.GetEnvironmentVariable).ToArray();
            try
            {
                // Both spellings are cleared so that no outside proxy setting reaches
                // ChargerAvecProxySystem.
                foreach (string name in names)
                    Environment.SetEnvironmentVariable(name, null);
                EPOPClientConfiguration configuration = new EPOPClientConfiguration(Path.Combine(TestFolder.Create(), "epopclient.conf"));
                configuration.ChargerAvecProxySystem();
                Assert.False(configuration.UseProxy);
                Environment.SetEnvironmentVariable("http_proxy", "http://proxy.local:3128");
                configuration.ChargerAvecProxySystem();
                Assert.True(configuration.UseProxy);
                Assert.Equal("proxy.local", configuration.ProxyHost);
                Assert.Equal(3128, configuration.ProxyPort);
            }
            finally
            {
                for (int i = 0; i < names.Length; i++)
                    Environment.SetEnvironmentVariable(names[i], saved[i]);
            }
        }
    }
}
