// Stand-in for the maker's FINESS reference library (Quatevia.ControlFiness), which cannot be had
// here. It reads the FINESS reference file: one establishment a line,
// "annee;finess_pmsi;finess_geo;finess_jur;mco" (mco: O or N).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Quatevia.ControlFiness
{
    /// <summary>Columns a search can be made on.</summary>
    public enum NomColonne { Finess }

    /// <summary>One line of the reference.</summary>
    public class CtrlFiness
    {
        public string Annee { get; set; }
        public string Finesspmsi { get; set; }
        public string NoFinessEta { get; set; }
        public string NoFinessJur { get; set; }
        public string Mco { get; set; }
    }

    public class CtrlFinessSrv
    {
        public CtrlFinessSrv(string refFile)
        {
            LstFinessReferentiel = File.ReadAllLines(refFile, Encoding.UTF8)
                .Select(line => line.Split(';'))
                .Where(cols => cols.Length >= 5)
                .Select(cols => new CtrlFiness { Annee = cols[0].Trim(), Finesspmsi = cols[1].Trim(), NoFinessEta = cols[2].Trim(), NoFinessJur = cols[3].Trim(), Mco = cols[4].Trim() })
                .ToList();
        }

        public List<CtrlFiness> LstFinessReferentiel { get; private set; }

        /// <summary>The lines whose column holds the value (NomColonne.Finess: the PMSI FINESS).</summary>
        public IEnumerable<CtrlFiness> RechListFinessParCol(NomColonne colonne, string valeur)
        {
            return LstFinessReferentiel.Where(f => f.Finesspmsi == valeur);
        }
    }
}
