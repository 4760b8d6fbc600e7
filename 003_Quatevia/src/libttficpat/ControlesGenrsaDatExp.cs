/*
 * Holds the line checks used when converting a DATEXP survey file, with the two shared error lists
 * they fill. Each DATEXP check returns true when the value passes and otherwise adds an ErreurEnq
 * with line number, code and message to lstErr (blocking) or lstErrNonBloq (non-blocking). The
 * caller must create both lists, and RefCtrlFiness for the FINESS checks, before any call. The
 * date helpers validate ddMMyyyy strings and turn them into an age or a month-year value, with
 * XXX-style markers for unusable input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Quatevia.ControlFiness;
using Quatevia.Outils.Crypto;
using System.Linq;

namespace libttficpat
{
    public static class ControlesGenrsaDatExp
    {

        /// <summary>
        /// Blocking errors: a line that adds one here is not exported, and the caller counts
        /// rejected lines from this list's size.
        /// </summary>
        public static List<ErreurEnq> lstErr { get; set; }

        /// <summary>
        /// Non-blocking errors: logged only, the line can still be exported.
        /// </summary>
        public static List<ErreurEnq> lstErrNonBloq { get; set; }

        /// <summary>
        /// FINESS referential read by DATEXP005 and DATEXP007; it is null until the caller assigns
        /// it.
        /// </summary>
        public static CtrlFinessSrv RefCtrlFiness { get; set; }

        /// <summary>
        /// One logged error: the input line number, a code (a DATEXP code or a date label) and a
        /// readable message.
        /// </summary>
        public class ErreurEnq
        {
            public int ligne { get; set; }
            public string CodeErr { get; set; }
            public string ValErr { get; set; }
        }

        /// <summary>
        /// Column names looked up by IndexOf in the survey header; enum members are turned into
        /// names with ToString, so each member name must match a header column exactly.
        /// </summary>
        public static class nomChampsEnq
        {
            public static class N99041
            {
                public static string stade_mrc_s1 = "stade_mrc_s1";
                public static string stade_mrc_s2 = "stade_mrc_s2";

                public enum dates
                {
                    ddn, date_debut, date_fin, date_dfg_s1, date_dfg_s2, date_dfg_prec
                }
            }
            public static class N99031
            {
                public enum dates
                {
                    date_comm_cart, date_admin_cart, date_apherese
                }
            }
            public static class N99032
            {
                public enum dates
                {
                    date_suivi, dc_date, remission_compl_date, remission_partielle_date
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison; the caller passes the IdExp and NoFic fields joined
        /// together.
        /// </summary>
        public static bool DATEXP001(string valeur, string valeurControle, int noLig)
        {
            bool ctrlOk = false;
            if (valeur != valeurControle)
            {
                lstErr.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP001", ValErr = "Référence lue : " + valeur + " - Référence attendue : " + valeurControle });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        public static bool DATEXP002(int valeur, int valeurControle, int noLig)
        {
            bool ctrlOk = false;
            if (valeur != valeurControle)
            {
                lstErr.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP002", ValErr = valeur + " champs trouvés - " + valeurControle + " champs attendus " });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        /// <summary>
        /// Passes when valeur appears anywhere in valeurControle, ignoring case, so an empty valeur
        /// always passes.
        /// </summary>
        public static bool DATEXP003(string valeur, string valeurControle, int noLig)
        {
            bool ctrlOk = false;
            if (valeurControle.IndexOf(valeur, StringComparison.OrdinalIgnoreCase) < 0)
            {
                lstErr.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP003", ValErr = "FINESS géographique renseigné : " + valeur + " - FINESS possibles : " + valeurControle });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        /// <summary>
        /// Only an exactly empty string fails; a value made only of spaces passes.
        /// </summary>
        public static bool DATEXP004(string valeur, int noLig)
        {
            bool ctrlOk = false;
            if (valeur == string.Empty)
            {
                lstErr.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP004", ValErr = "Le champ IPP est vide" });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }
        /// <summary>
        /// Exact match on the establishment number of any referential entry; a miss is logged as
        /// non-blocking.
        /// </summary>
        public static bool DATEXP005(string valeur, int noLig)
        {
            bool ctrlOk = false;
            var finessTrouve = RefCtrlFiness.LstFinessReferentiel.Where(enrFin => enrFin.NoFinessEta == valeur).
                Select(enrFin => enrFin.NoFinessEta).Count();

            if (finessTrouve == 0)
            {
                lstErrNonBloq.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP005", ValErr = "FINESS GEO renseigné : " + valeur + " - Ce FINESS Geographique n'existe pas" });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }
        /// <summary>
        /// Passes only when one referential entry pairs this PMSI FINESS with this juridique
        /// FINESS.
        /// </summary>
        public static bool DATEXP007(string valeur, string FinessPmsi, int noLig)
        {
            bool ctrlOk = false;
            var finessmatch = RefCtrlFiness.LstFinessReferentiel.Where(enrFin => enrFin.Finesspmsi == FinessPmsi && enrFin.NoFinessJur == valeur).
                Select(enrFin => enrFin.NoFinessJur).Count();

            if (finessmatch == 0)
            {
                lstErr.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP007", ValErr = "FINESS Juridique renseigné : " + valeur + " - non associé au FINESS PMSI : " + FinessPmsi });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        public static bool DATEXP008(string valeur, int noLig)
        {
            bool ctrlOk = false;
            if (valeur == string.Empty)
            {
                lstErr.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP008", ValErr = "Le Finess Jurdique est vide" });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        /// <summary>
        /// Only the exact strings 4 and 5 pass; surrounding spaces or any other stage fail as
        /// non-blocking errors.
        /// </summary>
        public static bool DATEXP009(string valeur, int noLig)
        {
            bool ctrlOk = false;
            if (valeur == string.Empty || (valeur != "4" && valeur != "5")) 
            {
                lstErrNonBloq.Add(new ErreurEnq { ligne = noLig, CodeErr = "DATEXP009", ValErr = "Le stade de la MRC est différent de 4 ou 5" });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        /// <summary>
        /// Same test as ControleDateNonBloquant but the error is blocking; the field label passed
        /// in becomes the error code.
        /// </summary>
        public static bool ControleDate(string date, string champControle, int noLig)
        {
            bool ctrlOk = false;
            if (!TestDate(date))
            {
                lstErr.Add(new ErreurEnq { ligne = noLig, CodeErr = champControle, ValErr = "Date renseignée : " + date + " - Format attendu JJMMAAAA" });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        public static bool ControleDateNonBloquant(string date, string champControle, int noLig)
        {
            bool ctrlOk = false;
            if (!TestDate(date))
            {
                lstErrNonBloq.Add(new ErreurEnq { ligne = noLig, CodeErr = champControle, ValErr = "Date renseignée : " + date + " - Format attendu JJMMAAAA" });
            }
            else
            {
                ctrlOk = true;
            }
            return ctrlOk;
        }

        /// <summary>
        /// Requires exactly eight characters in day, month, four-digit year order; spaces are not
        /// allowed and impossible days, such as a 31st in a 30-day month, fail.
        /// </summary>
        public static bool TestDate(string d)
        {
            DateTime dateValue;
            return DateTime.TryParseExact(d, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue);
        }

        /// <summary>
        /// Both arguments are ddMMyyyy strings. The year difference drops by one when the birthday
        /// has not yet come in the reference year, so someone born in March measured at 1 January
        /// gets the year difference minus one. Ages above 999 become 999, zero or negative ages and
        /// any parse error become XXX, and others are padded to three digits, so 7 gives 007.
        /// </summary>
        public static string CalculAge(string DatAnnee, string DatNaiss)
        {
            string dat;
            try
            {
                DateTime D1 = new DateTime(Convert.ToInt32(DatNaiss.Substring(4, 4)), Convert.ToInt32(DatNaiss.Substring(2, 2)), Convert.ToInt32(DatNaiss.Substring(0, 2)));
                DateTime D2 = new DateTime(Convert.ToInt32(DatAnnee.Substring(4, 4)), Convert.ToInt32(DatAnnee.Substring(2, 2)), Convert.ToInt32(DatAnnee.Substring(0, 2)));
                var age = D2.Year - D1.Year;

                if (D2.Month < D1.Month || (D2.Month == D1.Month && D2.Day < D1.Day))
                {
                    age--;
                }

                if (age > 999)
                    dat = "999";
                else if (age < 0)
                    dat = "XXX";
                else if (age > 0)
                    dat = age.ToString().PadLeft(3, '0');
                else
                    dat = "XXX";

            }
            catch
            {
                dat = "XXX";
            }
            return dat;

        }

        /// <summary>
        /// A valid ddMMyyyy value loses its two day digits and keeps MMyyyy; an invalid one adds a
        /// non-blocking error labelled 'Date ' plus the field name, and it returns XXXXXX, as an
        /// empty value does.
        /// </summary>
        public static string RenvoiDateMMAAAA(string date, string champControle, int noLig)
        {
            string dateMMAAAA = string.Empty;
            if (date != string.Empty)
            {
                if (!TestDate(date))
                {
                    lstErrNonBloq.Add(new ErreurEnq { ligne = noLig, CodeErr = "Date " + champControle, ValErr = "Date renseignée : " + date + " - Format attendu JJMMAAAA" });
                    dateMMAAAA = "XXXXXX";
                }
                else
                {
                     dateMMAAAA = date.Substring(2, 6);
                }
            }
            else
            {
                dateMMAAAA = "XXXXXX";
            }
            return dateMMAAAA;
        }
    }
}
