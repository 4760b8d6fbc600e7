using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Quatevia.ePMSI;
using Quatevia.ePMSI.ePmsiInfo;
using Quatevia.ePMSI.Tools;
using Xunit;

namespace Quatevia.Tests
{
    public class EpmsiInfoTests
    {
        [Fact]
        public void VersionsComeFromTheInfoServiceForTheQuery()
        {
            using (EpmsiStandIn epmsi = new EpmsiStandIn())
            {
                GetVersions query = new GetVersions("ARC", EnumParamEpmsi.StatutEtab.u, EnumParamEpmsi.ChampPMSI.u, 2023, 6);
                query.UrlAdressEpmsi = epmsi.Url + "epmsiinfo/";
                VersionLogiciel[] versions = query.ListeVersionsLogiciel.ToArray();
                // Versions keep the order the service gives; VersionCalc 10.4.2 and ID_Lot 5 match
                // the parts of 10.4.2_ver5.
                Assert.Equal(new[] { "10.4.2_ver5", "10.4.3_ver1" }, versions.Select(v => v.VersionApplication).ToArray());
                Assert.Equal(new Version(10, 4, 2), versions[0].VersionCalc);
                Assert.Equal("5", versions[0].ID_Lot);
                Assert.Equal("3f1a9c", versions[0].SignatureApplication);

                GetVersions ssr = new GetVersions("ARC", EnumParamEpmsi.StatutEtab.dgf, EnumParamEpmsi.ChampPMSI.ssr, 2023, null);
                ssr.UrlAdressEpmsi = epmsi.Url + "epmsiinfo/";
                VersionLogiciel only = Assert.Single(ssr.ListeVersionsLogiciel);
                Assert.Equal("2.1.0_ver2", only.VersionApplication);
                // A version that has no signature leaves SignatureApplication null.
                Assert.Null(only.SignatureApplication);
            }
        }

        /// <summary>
        /// Creates a new zip from alternating entry names and texts. nameAndText needs an even
        /// length, or reading the last text index throws; Create mode also fails when path already
        /// exists.
        /// </summary>
        static void Zip(string path, params string[] nameAndText)
        {
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                for (int i = 0; i < nameAndText.Length; i += 2)
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(nameAndText[i]).Open()))
                        w.Write(nameAndText[i + 1]);
        }

        [Fact]
        public void BackupLookUpFindsTheArchiveWhoseFilesMatchTheSignature()
        {
            string folder = TestFolder.Create();
            string backups = Path.Combine(folder, "sauvegarde");
            Directory.CreateDirectory(backups);
            // Each backup is a pair, a main zip and a .rss.zip with the same base name, and its
            // signature covers the files of both.
            Zip(Path.Combine(backups, "123456789.2020.12.a.zip"), "rsa.txt", "premier", "notes.pdf", "ignoré");
            Zip(Path.Combine(backups, "123456789.2020.12.a.rss.zip"), "rss.txt", "rss premier");
            Zip(Path.Combine(backups, "123456789.2020.12.b.zip"), "rsa.txt", "second");
            Zip(Path.Combine(backups, "123456789.2020.12.b.rss.zip"), "rss.txt", "rss second");
            // The signature of the second backup's files, computed the way the backups are signed.
            string own = Path.Combine(folder, "copie");
            Directory.CreateDirectory(own);
            File.WriteAllText(Path.Combine(own, "rsa.txt"), "second");
            File.WriteAllText(Path.Combine(own, "rss.txt"), "rss second");
            // The expected signature is computed over local copies that hold backup b's texts, so
            // finding b shows that the search signs unpacked contents in the same way.
            string signature = ControlIntegrite.CalculVersion(new[] { Path.Combine(own, "rsa.txt"), Path.Combine(own, "rss.txt") });

            // RepertoireTmp is the folder the backups are unpacked into before they are signed.
            Archive archive = new Archive { DossierSauvegarde = backups, RepertoireTmp = Path.Combine(folder, "tmp") };
            Assert.EndsWith("123456789.2020.12.b", archive.SearchBackUpFile("123456789", "2020", "12", signature));
            // ControlBackUpFile takes finess.year.period as one string and finds the same backup.
            Assert.EndsWith("123456789.2020.12.b", archive.ControlBackUpFile("123456789.2020.12", signature));
            // Extra files join the signature; with no temp folder they meet the archive's in the fallback one.
            File.WriteAllText(Path.Combine(own, "supplement.txt"), "en plus");
            string withExtra = ControlIntegrite.CalculVersion(new[] { "rsa.txt", "rss.txt", "supplement.txt" }.Select(n => Path.Combine(own, n)).ToArray());
            // noTemp sets no RepertoireTmp, and its extra file is signed together with backup b's
            // files.
            Archive noTemp = new Archive { DossierSauvegarde = backups, FichiersSupplementCalcSignature = new[] { new FileInfo(Path.Combine(own, "supplement.txt")) } };
            Assert.EndsWith("123456789.2020.12.b", noTemp.SearchBackUpFile("123456789", "2020", "12", withExtra));
            // With an empty filter list every unpacked file is signed, the .pdf too.
            string unfiltered = Path.Combine(folder, "tous");
            Directory.CreateDirectory(unfiltered);
            foreach (string[] file in new[] { new[] { "notes.pdf", "ignoré" }, new[] { "rsa.txt", "premier" }, new[] { "rss.txt", "rss premier" } })
                File.WriteAllText(Path.Combine(unfiltered, file[0]), file[1]);
            string withPdf = ControlIntegrite.CalculVersion(new[] { "notes.pdf", "rsa.txt", "rss.txt" }.Select(n => Path.Combine(unfiltered, n)).ToArray());
            // An empty ExtensionsFiltrees removes the filter that otherwise leaves notes.pdf out,
            // so backup a matches a signature over all three of its files.
            Archive noFilter = new Archive { DossierSauvegarde = backups, RepertoireTmp = Path.Combine(folder, "tmp"), ExtensionsFiltrees = new string[0] };
            Assert.EndsWith("123456789.2020.12.a", noFilter.SearchBackUpFile("123456789", "2020", "12", withPdf));

            // Each failure has its own code: no backup matches the signature, the finess has no
            // backup, a transmitted archive is not found, or the backup folder does not exist, in
            // which case the message names the folder.
            Assert.Equal(EPmsiInfoException.CodErreur.ARCHIVE_NON_TROUVE, Assert.Throws<EPmsiInfoException>(() => archive.SearchBackUpFile("123456789", "2020", "12", "AUTRE")).Code);
            Assert.Equal(EPmsiInfoException.CodErreur.DOSSIER_VIDE, Assert.Throws<EPmsiInfoException>(() => archive.SearchBackUpFile("987654321", "2020", "12", signature)).Code);
            Assert.Equal(EPmsiInfoException.CodErreur.ARCHIVE_TRANSMISE_NON_TROUVE, Assert.Throws<EPmsiInfoException>(() => archive.ControlBackUpFile("987654321", signature)).Code);
            Archive missing = new Archive { DossierSauvegarde = Path.Combine(folder, "absent") };
            EPmsiInfoException ex = Assert.Throws<EPmsiInfoException>(() => missing.SearchBackUpFile("123456789", "2020", "12", signature));
            Assert.Equal(EPmsiInfoException.CodErreur.DOSSIER_INEXITANT, ex.Code);
            Assert.Contains("absent", ex.Message);
        }
    }
}
