/*
 * Runs the TransMRC processing from start to end in a temporary work folder. Reference files are
 * copied from the built program's output, the static Moteur and Rep settings are set, and then the
 * test inspects the export, the log report, the backup zips and the archive. Each test calls
 * UseWorkFolder first because these settings are static and carry over between tests; the assembly
 * turns off parallel test runs. Other tests cover the Finess check, whose modal refusal dialogs a
 * timer closes, and signature checks against a copy of the program with a changed reference file.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Quatevia.ePMSI;
using Quatevia.FicsDatExp;
using Quatevia.Lets.TransMRC.Metier;
using Utilite;
using Xunit;

namespace Quatevia.Tests
{
    public class TransMRCTests
    {
        /// <summary>
        /// Four levels above the test assembly, then into the Debug net48 output of the other
        /// project. It ends with a separator so that relative file names can be appended directly.
        /// </summary>
        static readonly string BuiltProgram = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TransMRCTests).Assembly.Location), "..", "..", "..", "..", "004_QuateviaLets", "bin", "Debug", "net48")) + Path.DirectorySeparatorChar;
        // Moteur keeps the backup folders of the first working folder it sees: one for the class.
        static readonly string Work = TestFolder.Create() + Path.DirectorySeparatorChar;
        static readonly string[] Columns = Cst.entete.Split(';');

        /// <summary>
        /// Every column starts as "0". The defaults and then the changes are applied in that order,
        /// so a change overrides a default for the same column, e.g. Line("ipp=") leaves ipp empty.
        /// </summary>
        static string Line(params string[] changes)
        {
            string[] values = Columns.Select(c => "0").ToArray();
            string[] defaults = { "finess_geo=123456780", "ipp=IPP001", "IDENQUETE=N9904", "NUMFICHIER=1", "finess_jur=123456781", "ddn=15061950", "sex=1", "date_debut=01012020", "date_fin=31122020", "stade_mrc_s1=4", "stade_mrc_s2=5", "dfg_s1=12,5", "date_dfg_s1=15032020" };
            foreach (string change in defaults.Concat(changes))
            {
                string[] kv = change.Split('=');
                values[Array.IndexOf(Columns, kv[0])] = kv[1];
            }
            return string.Join(";", values);
        }

        static void UseWorkFolder()
        {
            // Rep paths are derived from the work folder; Rep.Ref must exist before the reference
            // files are copied into it.
            Rep.RecalculeRepertoire(Work, Work + "sauvegarde" + Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Rep.Ref);
            foreach (string refFile in new[] { "datexp.ref", "finess.ref" })
                File.Copy(BuiltProgram + "sys/ref/" + refFile, Rep.Ref + refFile, true);
            // Reset on each use, since this static flag otherwise carries over from an earlier
            // test.
            ControlDatExp.refCharge = false;
        }

        /// <summary>
        /// Upper-case hex of the SHA-256 of the UTF-8 bytes. The export hashes the ipp padded to 20
        /// characters, e.g. "IPP001" followed by 14 spaces.
        /// </summary>
        static string Sha256(string text)
        {
            using (SHA256 sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        [Fact]
        public void GenererChecksLinesWritesExportReportBackupsAndArchive()
        {
            UseWorkFolder();
            string input = Work + "mrc.txt";
            File.WriteAllLines(input, new[]
            {
                Cst.entete,
                Line(),                                              // 2: exported
                Line("ipp=IPP002", "ddn=31122019", "date_fin=310220"), // 3: exported, age 0 and bad date as X
                string.Join(";", Line("ipp=IPP003").Split(';').Skip(1)), // 4: DATEXP002, one field short
                Line("ipp=IPP004", "finess_jur=999999999"),          // 5: DATEXP007, not this establishment
                Line("ipp=IPP005", "finess_geo=999999990", "stade_mrc_s1=3"), // 6: exported with DATEXP005 and DATEXP009
                Line("ipp="),                                        // 7: DATEXP004
                Line("ipp=IPP007", "IDENQUETE=N9903"),               // 8: DATEXP001
                "",                                                  // 9: ignored, empty
            }, Encoding.Default);
            Moteur.Finess = "123456789";
            Moteur.FichierMRCEntree = input;
            Moteur.StatutEtablissement = Moteur.enumStatut.dgf.ToString();

            // Returns true here because at least one line is exported; it returns false below when
            // none is.
            Assert.True(TraitementMRC.TraiterFicsDatexp());

            string[] export = File.ReadAllLines(Work + "wks/n99041_exp.txt", Encoding.Default);
            Assert.Equal(4, export.Length);
            string[] first = export[1].Split(';');
            Assert.Equal(new[] { "123456789", "N9904", "1", "2020", "998", Sha256("IPP001".PadRight(20)), "123456780", "123456781", "069" }, first.Take(9).ToArray());
            // The input value "12,5" comes out with a decimal point.
            Assert.Contains("12.5", first);
            string[] second = export[2].Split(';');
            Assert.Equal("XXX", second[8]);
            Assert.Equal("XXXXXX", second[11]);
            Assert.Equal(Sha256("IPP005".PadRight(20)), export[3].Split(';')[5]);

            string report = File.ReadAllText(Work + "log/MRC.log.txt", Encoding.Default);
            Assert.Contains("Nb de lignes exportées : 3", report);
            Assert.Contains("Nb de lignes ignorées car vides : 1", report);
            Assert.DoesNotContain("9 ; DATEXP002", report);
            foreach (string expected in new[] { "4 ; DATEXP002", "5 ; DATEXP007", "6 ; DATEXP005", "6 ; DATEXP009", "7 ; DATEXP004", "8 ; DATEXP001" })
                Assert.Contains(expected, report);

            // Sorting puts .in.zip before .out.zip, since "i" sorts before "o".
            string[] backups = Directory.GetFiles(Work + "sauvegarde").Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(2, backups.Length);
            Assert.Matches(@"^123456789\.2020\.998\.\d{14}\.transMRC\.in\.zip$", backups[0]);
            Assert.Equal(backups[0].Replace(".in.zip", ".out.zip"), backups[1]);
            using (var outBackup = System.IO.Compression.ZipFile.OpenRead(Path.Combine(Work + "sauvegarde", backups[1])))
            using (var exported = new StreamReader(outBackup.GetEntry("123456789.2020.998.n99041.txt").Open(), Encoding.Default))
                Assert.Equal(string.Join(Environment.NewLine, export), exported.ReadToEnd().TrimEnd());

            // Backslashes are normalised so the path compares on any separator.
            Assert.Equal(Work + "exporter" + Path.DirectorySeparatorChar + "123456789.2020.998.datexp_mrc_ver", Moteur.fichierExport.Replace('\\', Path.DirectorySeparatorChar));
            Basket basket = new Basket();
            basket.AddFile(Moteur.fichierExport);
            Assert.Equal("123456789", basket[0].Finess);
            Assert.Equal("mrc", basket[0].TypeArchive);
            Assert.Equal("dgf", basket[0].Statut);
            Assert.Equal(Moteur.SignatureSvg, basket[0].ArchiveID);

            // A file with no line to export: nothing is saved or exported from it.
            File.WriteAllLines(input, new[] { Cst.entete, Line("ipp="), "" }, Encoding.Default);
            Assert.False(TraitementMRC.TraiterFicsDatexp());
            // Still two backups: a run with nothing to export adds none.
            Assert.Equal(2, Directory.GetFiles(Work + "sauvegarde").Length);
        }

        [Fact]
        public void FinessMustBeAnMcoEstablishmentOfTheReferenceYear()
        {
            UseWorkFolder();
            Moteur.Finess = "123456789";
            // Checked before the timer starts, so acceptance must not raise a dialog.
            Assert.True(Moteur.ControleFiness());
            string shown = null;
            // Every 100 ms it closes each open modal form and records its controls' text, so a
            // null value afterwards means no dialog appeared.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    shown = string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text));
                    dialog.Close();
                }
            };
            closer.Start();
            try
            {
                foreach (string refused in new[] { "987654321", "111111111" }) // Mco N, not in the reference
                {
                    shown = null;
                    Moteur.Finess = refused;
                    Assert.False(Moteur.ControleFiness());
                    Assert.NotNull(shown); // the refusal was shown to the user
                }
            }
            finally
            {
                closer.Stop();
            }
        }

        [Fact]
        public void StartSignatureMatchesTheBuiltFilesOnly()
        {
            UseWorkFolder();
            Rep.Demarrage = BuiltProgram;
            Rep.Ref = BuiltProgram + "sys/ref/";
            Moteur.FichierSignature = BuiltProgram + "sys/TransMRC.sig";
            // The signature is computed from the built files, so VerifSignature must pass without
            // throwing.
            Moteur.SignatureApplication = Util.CalcCtlVersion();
            Util.VerifSignature();

            // The same program beside a changed reference file.
            string copy = TestFolder.Create() + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(copy + "sys/ref");
            foreach (string file in new[] { "Quatevia.Lets.TransMRC.UI.exe", "Quatevia.Lets.TransMRC.Metier.dll", "sys/ref/datexp.ref", "sys/ref/finess.ref", "sys/TransMRC.sig" })
                File.Copy(BuiltProgram + file, copy + file);
            // Only finess.ref changes; the copied TransMRC.sig is left as it was, so the
            // recomputed signature no longer matches it.
            File.AppendAllText(copy + "sys/ref/finess.ref", "2020;222222222;222222220;222222221;O\n");
            Rep.Demarrage = copy;
            Rep.Ref = copy + "sys/ref/";
            Moteur.FichierSignature = copy + "sys/TransMRC.sig";
            Moteur.SignatureApplication = Util.CalcCtlVersion();
            Assert.Contains("Signature de l'application incorrecte", Assert.Throws<Exception>(() => Util.VerifSignature()).Message);
        }
    }
}
