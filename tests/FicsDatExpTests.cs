/*
 * Checks the pre-control of experimental data files against a reference file of number|type|header
 * lines, and the loading of that reference. FichiersExperimentaux fills the static lists
 * fichiersRetenus and fichiersNonRetenus, which are read after the call. A file whose header
 * matches one reference line is kept with its number in upper case. When several files share a
 * header, all of them are rejected as doublons, and a file with an unknown header is rejected as
 * entete.
 */
using System;
using System.IO;
using System.Linq;
using Quatevia.FicsDatExp;
using Xunit;

namespace Quatevia.Tests
{
    public class FicsDatExpTests
    {
        [Fact]
        public void PrecontrolRetainsMatchingFileMarksDuplicatesAndRejectsUnknownHeader()
        {
            string dir = TestFolder.Create();
            string refFile = Path.Combine(dir, "datexp.ref");
            File.WriteAllLines(refFile, new[] { "n99041|MRC|ENTETE_MRC", "n99031|AUTRE|ENTETE_AUTRE" });
            string data = Path.Combine(dir, "data");
            Directory.CreateDirectory(data);
            // The header is found anywhere in the first line, whatever its case: xx entete_mrc yy
            // matches ENTETE_MRC.
            File.WriteAllLines(Path.Combine(data, "a.txt"), new[] { "xx entete_mrc yy", "1;2" });
            File.WriteAllLines(Path.Combine(data, "b.txt"), new[] { "ENTETE_AUTRE", "1" });
            File.WriteAllLines(Path.Combine(data, "c.txt"), new[] { "ENTETE_AUTRE", "2" });
            File.WriteAllLines(Path.Combine(data, "d.txt"), new[] { "inconnu", "3" });
            File.WriteAllLines(Path.Combine(data, "e.DAT"), new[] { "inconnu", "4" }); // an upper-case extension is analysed too

            PrecontrolDatExp.FichiersExperimentaux(data, refFile);

            var retenu = Assert.Single(PrecontrolDatExp.fichiersRetenus);
            Assert.Equal("N99041", retenu.Item1);
            Assert.Equal("a.txt", Path.GetFileName(retenu.Item2));
            var rejets = PrecontrolDatExp.fichiersNonRetenus.ToDictionary(t => Path.GetFileName(t.Item1), t => t.Item2);
            Assert.Equal("doublons", rejets["b.txt"]);
            Assert.Equal("doublons", rejets["c.txt"]);
            Assert.Equal("entete", rejets["d.txt"]);
            Assert.Equal("entete", rejets["e.DAT"]);

            ControlDatExp.FicRef = refFile;
            // Traitement reads the reference file named in the static FicRef, which is set just
            // before.
            ControlDatExp.Traitement();
            Assert.True(ControlDatExp.refCharge);
            Assert.Contains(ControlDatExp.hsRefEnquete, r => r.NumEnq == "n99041" && r.EnteteEnq == "ENTETE_MRC");
            Assert.Equal(2, ControlDatExp.hsRefEnquete.Count);
        }

        [Fact]
        public void PrecontrolOfAMissingFolderThrows()
        {
            // A missing data folder throws a plain Exception whose message contains inexistant.
            var ex = Assert.Throws<Exception>(() => PrecontrolDatExp.FichiersExperimentaux(Path.Combine(TestFolder.Create(), "absent"), "x.ref"));
            Assert.Contains("inexistant", ex.Message);
        }
    }
}
