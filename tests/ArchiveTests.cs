using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Quatevia.ePMSI;
using Quatevia.ePMSI.Network;
using Xunit;

namespace Quatevia.Tests
{
    public class ArchiveTests
    {
        /// <summary>Builds a secured archive the way TransMRC's Export does.</summary>
        internal static string BuildArchive(string folder, string finess, byte[] data, bool crypted = false)
        {
            // Both files go into a subfolder of their own because every file found there is added
            // to the archive below, so each archive holds exactly one data file and one version
            // file.
            string exportDir = Path.Combine(folder, "exporter");
            Directory.CreateDirectory(exportDir);
            File.WriteAllBytes(Path.Combine(exportDir, finess + ".n99041.datexp"), data);
            File.WriteAllText(Path.Combine(exportDir, finess + ".datexp_mrc_ver"), "signature\r\n");
            // The temp path ends with a directory separator, and it must be empty again once
            // construitArchive returns, which the assertion before the return checks.
            string tempDir = Path.Combine(folder, "zip") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(tempDir);
            ePOPArchive archive = new ePOPArchive();
            archive.Finess = finess;
            archive.Annee = "2020";
            archive.Periode = "998";
            archive.ApplicationCible = "mat2a-stc";
            archive.ChampPMSI = "mco";
            archive.Statut = "dgf";
            archive.TypeArchive = "MRC";
            archive.ApplicationGeneratrice = "TransMRC 1.0";
            archive.NbPartiesArchive = "1";
            archive.NumeroArchive = "0";
            archive.DatafileName = "data.zip";
            archive.ArchiveID = "signature";
            // Iscrypted selects the encrypted packaging whose entries
            // EncryptedArchivePackagesDataEncryptedForThePlatformCertificate inspects.
            archive.Iscrypted = crypted;
            archive.ArchiveFilePath = Path.Combine(folder, finess + ".zip");
            archive.RepertoireTemporaire = tempDir;
            foreach (string file in Directory.GetFiles(exportDir))
                archive.ajoutFichier(file);
            // construitArchive reports success as a bool, so a failed build stops the calling test
            // here instead of surfacing later as an AddFile refusal.
            Assert.True(archive.construitArchive());
            Assert.Empty(Directory.GetFiles(tempDir));
            return archive.ArchiveFilePath;
        }

        /// <summary>
        /// Rewrites one entry of an existing zip and leaves every other entry as it was built,
        /// which makes the archive inconsistent. GetEntry returns null for an unknown name, so
        /// entryName must already exist or Delete throws.
        /// </summary>
        static void ReplaceEntry(string zip, string entryName, byte[] content)
        {
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Update))
            {
                archive.GetEntry(entryName).Delete();
                // Deleting and recreating the entry gives it exactly the new bytes; writing over
                // the old entry's stream in Update mode would keep its tail when the new content
                // is shorter.
                using (Stream s = archive.CreateEntry(entryName).Open())
                    s.Write(content, 0, content.Length);
            }
        }

        [Fact]
        public void BasketAcceptsBuiltArchiveAndRefusesOthers()
        {
            // One basket receives one valid archive and then three bad ones; the final count of 1
            // shows that each refusal left the basket unchanged.
            string folder = TestFolder.Create();
            string path = BuildArchive(folder, "123456789", new byte[] { 1, 2, 3 });
            Basket basket = new Basket();
            basket.AddFile(path);
            BasketFileDesc desc = basket[0];
            Assert.Equal("123456789", desc.Finess);
            Assert.Equal("2020", desc.Annee);
            Assert.Equal("998", desc.Periode);
            Assert.Equal("2020/998", desc.PeriodeAffichage);
            Assert.Equal("MRC", desc.TypeArchive);
            Assert.Equal("dgf", desc.Statut);
            Assert.Equal("mco", desc.ChampPMSI);
            Assert.Equal("signature", desc.ArchiveID);
            // ID is the string "1" for the first file added to a new basket.
            Assert.Equal("1", desc.ID);
            // Adding the same path a second time is refused with a message that quotes the path.
            Assert.Equal("'" + path + "' already added !", Assert.Throws<BasketException>(() => basket.AddFile(path)).Message);

            string notArchive = Path.Combine(folder, "texte.zip");
            File.WriteAllText(notArchive, "pas une archive");
            // A file named .zip that holds text fails with a fatal-error message rather than a
            // BasketException, hence ThrowsAny.
            Assert.StartsWith(Constantes.sFatalErrorMsg, Assert.ThrowsAny<Exception>(() => basket.AddFile(notArchive)).Message);

            // The data is changed after the archive was built: its control file no longer matches.
            string altered = BuildArchive(TestFolder.Create(), "987654321", new byte[] { 4, 5, 6 });
            // archive.zip is the inner data entry; it is swapped after the build while the other
            // entries keep what was written for the original data.
            ReplaceEntry(altered, "archive.zip", new byte[] { 9, 9, 9 });
            Assert.Equal("'" + altered + "' cannot be added !", Assert.Throws<BasketException>(() => basket.AddFile(altered)).Message);
            // So is a description changed after its manifest was written.
            string redescribed = BuildArchive(TestFolder.Create(), "111111111", new byte[] { 7 });
            // The new manifest names another finess and drops every other element; only the
            // exception type is checked, not its message.
            ReplaceEntry(redescribed, "archive.xml", System.Text.Encoding.Default.GetBytes("<ARCHIVE><FINESS_EROGATEUR>222222222</FINESS_EROGATEUR></ARCHIVE>"));
            Assert.Throws<BasketException>(() => basket.AddFile(redescribed));
            Assert.Equal(1, basket.FilesCount);
        }

        [Fact]
        public void BasketExportWritesFilesAndRefusesChangedOnes()
        {
            string folder = TestFolder.Create();
            Basket basket = new Basket();
            // Each archive is built in its own subfolder because BuildArchive creates fixed export
            // and temp folders under the folder it is given.
            basket.AddFile(BuildArchive(Path.Combine(folder, "a"), "123456789", new byte[] { 1 }));
            string second = BuildArchive(Path.Combine(folder, "b"), "987654321", new byte[] { 2 });
            basket.AddFile(second);
            string target = Path.Combine(folder, "panier");
            Directory.CreateDirectory(target);

            basket.Export(target);

            string[] exported = Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            // Export names each file finess.type.year.period.epop.zip from the archive's
            // description, not from its source name such as 123456789.zip.
            Assert.Equal(new[] { "123456789.MRC.2020.998.epop.zip", "987654321.MRC.2020.998.epop.zip" }, exported);
            // An exported file is itself a secured archive.
            new Basket().AddFile(Path.Combine(target, exported[1]));

            // Appending a byte after AddFile changes the file on disk; Export then throws and
            // names that path, so the basket checks files again at export time.
            File.AppendAllText(second, "x");
            Assert.Equal("'" + second + "' has been modified !", Assert.Throws<BasketException>(() => basket.Export(Path.Combine(folder, "autre"))).Message);
        }

        [Fact]
        public void EncryptedArchivePackagesDataEncryptedForThePlatformCertificate()
        {
            string folder = TestFolder.Create();
            // The 2000 bytes of one letter span many 16-byte blocks once encrypted.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(new string('A', 2000));
            string path = BuildArchive(folder, "123456789", data, true);
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                // The encrypted archive holds exactly these four entries, and sorting makes the
                // comparison independent of entry order.
                Assert.Equal(new[] { "archive.ctl", "archive.xml", "archive.xml.ctl", "archive.zip" }, zip.Entries.Select(e => e.Name).OrderBy(n => n).ToArray());
                byte[] payload;
                using (MemoryStream ms = new MemoryStream())
                {
                    zip.GetEntry("archive.zip").Open().CopyTo(ms);
                    payload = ms.ToArray();
                }
                // AES output: not a zip any more, a whole number of 16-byte blocks.
                Assert.False(payload[0] == (byte)'P' && payload[1] == (byte)'K');
                Assert.Equal(0, payload.Length % 16);
                XDocument desc = XDocument.Load(zip.GetEntry("archive.xml").Open());
                Assert.Equal(Constantes.yes, desc.Root.Element("CRYPTE").Value);
                // The test fixes the decoded length of both encrypted values at 256 bytes.
                Assert.Equal(256, Convert.FromBase64String(desc.Root.Element("A_CRYPTE").Value).Length);
                Assert.Equal(256, Convert.FromBase64String(desc.Root.Element("AA_CRYPTE").Value).Length);
            }
            // The description entry was loaded above as plain XML, and a basket still accepts the
            // encrypted archive and reads its finess.
            Basket basket = new Basket();
            basket.AddFile(path);
            Assert.Equal("123456789", basket[0].Finess);
        }

        /// <summary>
        /// 3 bytes give one part and 5,300,000 give two, so the basket splits a file once it grows
        /// past some size between those two.
        /// </summary>
        [Theory]
        [InlineData(3, 1)]
        [InlineData(5300000, 2)]
        public void BasketTransmitsArchivePartsToEpmsi(int dataSize, int parts)
        {
            byte[] data = new byte[dataSize];
            // A fixed seed yields the same bytes on every run, and random bytes barely compress,
            // so the archive stays about as large as dataSize.
            new Random(1).NextBytes(data);
            string path = BuildArchive(TestFolder.Create(), "123456789", data);
            using (EpmsiStandIn epmsi = new EpmsiStandIn())
            {
                Basket basket = new Basket();
                basket.AddFile(path);
                List<BasketProgressionEventArgs> events = new List<BasketProgressionEventArgs>();
                basket.Progression += (s, e) => events.Add(e);
                basket.Connect(epmsi.Url, "utilisateur", "secret", false, "", 0, false, "", "");

                Assert.True(basket.TransmitPanier());

                // A successful transmission runs from an Information event first to a Done event
                // last, with no Error in between.
                Assert.Equal(BasketProgressionType.Information, events[0].MessageType);
                Assert.Equal(BasketProgressionType.Done, events.Last().MessageType);
                Assert.DoesNotContain(events, e => e.MessageType == BasketProgressionType.Error);
                string[] stored = Directory.GetFiles(Path.Combine(epmsi.Store, "123456789.MRC.2020.998"), "*.epop.zip").Select(Path.GetFileName).OrderBy(n => n).ToArray();
                Assert.Equal(parts, stored.Length);
                // The final Done message names the last stored part, taken after sorting by name.
                Assert.Contains("Reçu " + stored.Last(), events.Last().Description);
                if (parts > 1)
                    Assert.Equal(new[] { "TransMRC 1.0.2020.998-partie.0.epop.zip", "TransMRC 1.0.2020.998-partie.1.epop.zip" }, stored);

                // Connected to the relay server, the basket sends to the platform's default address.
                string defaultUrl = BasketTransmitter.DefaultUrl;
                BasketTransmitter.DefaultUrl = epmsi.Url;
                int port;
                // StartServer(true, ...) accepts any client and registers BasketTransmitter, which
                // is the type the relay creates for the basket.
                NetworkServerDispatcher relay = NetworkTests.StartServer(true, null, out port);
                try
                {
                    events.Clear();
                    // This Connect overload takes the relay's host and port instead of a platform
                    // URL.
                    basket.Connect("127.0.0.1", port, "utilisateur", "secret", false);
                    Assert.True(basket.TransmitPanier());
                    Assert.Equal(BasketProgressionType.Done, events.Last().MessageType);
                }
                finally
                {
                    // The basket is disconnected from the relay before the direct Connect below
                    // reuses it.
                    basket.Disconnect();
                    relay.Close();
                    BasketTransmitter.DefaultUrl = defaultUrl;
                }

                // Refused by the platform: no user.
                events.Clear();
                // An empty user makes the platform refuse: TransmitPanier returns false, and the
                // last event is an Error that carries the platform's message.
                basket.Connect(epmsi.Url, "", "secret", false, "", 0, false, "", "");
                Assert.False(basket.TransmitPanier());
                Assert.Equal(BasketProgressionType.Error, events.Last().MessageType);
                Assert.Contains("Champ manquant ou vide : user", events.Last().Description);
            }
        }

        [Fact]
        public void BasketSendsTheRestOfAFileAgainAfterAPartMeetsANetworkError()
        {
            // 10,300,000 bytes make three parts, -partie.0 to -partie.2, so a failure on the
            // second part still has a part after it.
            byte[] data = new byte[10300000];
            new Random(2).NextBytes(data);
            string path = BuildArchive(TestFolder.Create(), "123456789", data);
            string url = "http://127.0.0.1:" + NetworkTests.FreePort() + "/";
            HttpListener platform = new HttpListener();
            platform.Prefixes.Add(url);
            platform.Start();
            List<string> received = new List<string>();
            // partCalls counts every call to transmitFilesPmsi, the failed one included; received
            // holds only the parts that got a success reply.
            int partCalls = 0;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext call = platform.GetContext();
                        // ISO-8859-1 maps each byte to one char, so a binary multipart body reads
                        // without decoding errors and the regex can still find the filename.
                        string body = new StreamReader(call.Request.InputStream, Encoding.GetEncoding("ISO-8859-1")).ReadToEnd();
                        if (call.Request.Url.AbsolutePath.EndsWith("transmitFilesPmsi"))
                        {
                            // Only the second upload call fails, because the pre-increment makes
                            // the first call 1; that call is the second part's first try.
                            if (++partCalls == 2)
                            {
                                call.Response.ContentLength64 = 100; // the second part's first try meets a cut connection
                                call.Response.OutputStream.Write(new byte[10], 0, 10);
                                call.Response.Abort();
                                continue;
                            }
                            // The filename is taken from the multipart Content-Disposition header,
                            // whether or not it is quoted.
                            received.Add(Regex.Match(body, "filename=\"?([^\"\r\n;]+)").Groups[1].Value);
                        }
                        // Every other request, whether an upload or not, gets the same JSON
                        // success reply.
                        byte[] reply = Encoding.UTF8.GetBytes("{\"success\":true,\"messages\":[\"ok\"]}");
                        call.Response.ContentType = "application/json";
                        call.Response.OutputStream.Write(reply, 0, reply.Length);
                        call.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            try
            {
                Basket basket = new Basket();
                basket.AddFile(path);
                basket.Connect(url, "utilisateur", "secret", false, "", 0, false, "", "");
                Assert.True(basket.TransmitPanier());
                // The second part is sent again after the cut connection and succeeds, so received
                // holds each part once, in the order 0, 1, 2.
                Assert.Equal(new[] { "-partie.0.", "-partie.1.", "-partie.2." }, received.Select(n => Regex.Match(n, "-partie\\.\\d\\.").Value).ToArray());
            }
            finally
            {
                platform.Stop();
            }
        }
    }
}
